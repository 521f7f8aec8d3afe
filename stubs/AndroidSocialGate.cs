// Stand-in for the Android share plugin, which drives the phone's share sheet: there is no phone
// here, so it prints what would be shared.
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string mimeType)
    {
        System.Console.WriteLine("Share \"" + caption + "\": " + message + " with a " + texture.width + "x" + texture.height + " picture");
    }
}
