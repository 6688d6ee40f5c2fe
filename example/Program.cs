// The start: builds the scenes of Scenes.cs, runs the frames and takes commands, one a line (README.md).
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// Each click and load advances one frame of this length, and wait runs whole frames of it, so
// "wait 1" runs 60 frames.
const float Frame = 1 / 60f;
// Every component of every object the engine holds, inactive objects included, in the order they
// were added.
IEnumerable<Component> all() => Engine.objects.SelectMany(o => o.components);

// Engine.Start clears objects, prefs and time scale, then runs one frame, which builds MainMenu,
// the first scene of the list.
Engine.Start(Scenes.List);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "click":
                // DeclaredOnly matches a method only on the component's own type, not one it
                // inherits, and the first component that declares it wins; if none does, First
                // throws and the command is reported as not known.
                var (button, method) = all().Select(c => (c, c.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))).First(p => p.Item2 != null);
                // A method with one parameter gets the object named by the third word, or null
                // when no object has that name.
                method.Invoke(button, method.GetParameters().Length == 0 ? null : new[] { Engine.objects.Find(o => o.name == words[2]) });
                Engine.Frame(Frame);
                break;
            case "set":
                // GetField without flags finds public fields, inherited ones too, and
                // Convert.ChangeType turns the text into the field's type, so "set TimeValue 5"
                // stores 5f in a float field; no frame runs, so the change acts only on the next
                // click, load or wait.
                var (script, field) = all().Select(c => (c, c.GetType().GetField(words[1]))).First(p => p.Item2 != null);
                field.SetValue(script, Convert.ChangeType(words[2], field.FieldType));
                break;
            // Guarded cases are tried in order, so RemoveAds is refused before its value is
            // parsed.
            case "pref" when words[1] == "RemoveAds":
                Console.WriteLine("RemoveAds is the store's purchase: the start doesn't set it");
                break;
            // The stored type matters: "pref X 2.5" stores a float and "pref X 3" an int, and
            // reading a key with the other type's getter gives 0.
            case "pref" when words[2].Contains('.'):
                PlayerPrefs.SetFloat(words[1], float.Parse(words[2]));
                break;
            case "pref":
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                break;
            // A name outside the build list fails this guard and falls to default.
            case "load" when Scenes.List.Any(s => s.name == words[1]):
                Application.LoadLevel(words[1]);
                Engine.Frame(Frame);
                break;
            case "wait":
                // The bound counts frames: "wait 0.5" runs 30, "wait 0.01" runs one, since 0 <
                // 0.6, and "wait 0" none.
                for (int i = 0; i < float.Parse(words[1]) / Frame; i++)
                {
                    Engine.Frame(Frame);
                }
                break;
            case "show":
                Console.WriteLine($"scene {Scenes.List[Application.loadedLevel].name}, timeScale {Time.timeScale}");
                Console.WriteLine("active: " + string.Join(", ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name)));
                foreach (Component c in all())
                {
                    // Only texts, image sprites, animator triggers and audio sources played at
                    // least once print; any other component gives null and is skipped.
                    string state = c switch
                    {
                        Text text => text.text,
                        Image image => image.sprite?.name,
                        Animator animator => "triggers " + string.Join(", ", animator.triggers),
                        AudioSource source when source.plays > 0 => $"played {source.plays}, playing {source.isPlaying}, volume {source.volume}",
                        _ => null
                    };
                    if (state != null)
                    {
                        // Only components given a name, such as the audio sources Scenes makes,
                        // print it; the rest print their object's name.
                        Console.WriteLine($"{c.name ?? c.gameObject.name}: {state}");
                    }
                }
                Console.WriteLine($"banner shown {AdmobHandler.Instance.bannerShown}, interstitials requested {AdmobHandler.Instance.interstitialsRequested}, videos {string.Join(", ", Advertisement.shown)}");
                Console.WriteLine($"url {Application.openedURL}\nprefs {string.Join(", ", PlayerPrefs.values)}");
                break;
            default:
                throw new ArgumentException();
        }
    }
    catch (Exception e)
    {
        // A script's own exception is printed as on the engine's console; any other means a bad command.
        Console.WriteLine(e is TargetInvocationException ? e.InnerException.GetType().Name + ": " + e.InnerException.Message : "not known here: " + line);
    }
}
