/*
 * Holds the player state that other scripts read and set, such as gorillaPower, which starts at
 * 100 and which a finished health video restores to 100; Instance finds and caches the first
 * active PlayerManager.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public float gorillaPower = 100;
    public GameObject Attack1;
    public GameObject Attack2;
    public GameObject dummyButtons;
    public GameObject DummyJoystick;
    public GameObject CameraTR;
    public bool isAttack;
    public Animator animator;

    private static PlayerManager _instance = null;
    public static PlayerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
}
