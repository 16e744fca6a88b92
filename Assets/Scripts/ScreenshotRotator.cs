/*
 * Turns the object around its vertical axis in steps, saving a screenshot at each step. Start
 * launches capturePNG, waits for the frame's end, then rotates by rotation degrees. capturePNG
 * reads the rendered screen, encodes it as PNG and names it from exportObject and the step index.
 */
using System;
using System.IO;
using System.Collections;

[Serializable]
public class ScreenshotRotator : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject exportObject;
    public int rotation;
    public ScreenshotRotator()
    {
        rotation = 45;
    }
    public IEnumerator Start()
    {
        int i = 0;
        // Integer division sets the shot count: 45 gives 8 shots, while 50 gives 7, from 0 to 300
        // degrees.
        while (i < 360/rotation)
        {
            StartCoroutine(this.capturePNG(this.exportObject.name + "_" + i));
            yield return new UnityEngine.WaitForEndOfFrame();
            base.transform.Rotate(UnityEngine.Vector3.up*rotation);
            i++;
        }
        print("All done!");
    }
    public IEnumerator capturePNG(object name)
    {
        // The screen can be read only after the frame is rendered, so the capture waits first.
        yield return new UnityEngine.WaitForEndOfFrame();
        int width = UnityEngine.Screen.width;
        int height = UnityEngine.Screen.height;
        UnityEngine.Texture2D tex = new UnityEngine.Texture2D(width, height, UnityEngine.TextureFormat.ARGB32, false);
        tex.ReadPixels(new UnityEngine.Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        var bytes = tex.EncodeToPNG();
        UnityEngine.Object.Destroy(tex);
        // Writes to an Exported folder beside the data folder, which is created when missing.
        var path = UnityEngine.Application.dataPath + "/../Exported/" + name + ".png";
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, bytes);
    }
}
