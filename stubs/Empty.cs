// Stand-ins for TextMeshPro, DOTween and Google Mobile Ads: the scripts only name them in a using.
namespace TMPro { }
namespace DG.Tweening { }
namespace GoogleMobileAds.Api { }
