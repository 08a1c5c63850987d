// Stand-in for the ad plug-in's NativeAdScene: a plain ad on an object of the level scene that shows
// no ad.
using UnityEngine;

public class NativeAdScene : MonoBehaviour
{
    public static NativeAdScene ins;

    void Awake()
    {
        ins = this;
    }

    public void OnDestroy()
    {
    }
}
