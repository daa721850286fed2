using System.IO;
using UnityEngine;

public class DebugScreenshot
{
    /// <summary>
    /// Needs a camera tagged MainCamera, since Camera.main is null otherwise.
    /// </summary>
    public static byte[] Make()
    {
        return MakeScreenshot( Camera.main );
    }
    
    public static void Save()
    {
        // A relative filename resolves against the process working directory.
        SaveScreenshot( Camera.main, "Game.jpg" );
    }

    // http://docs.unity3d.com/ScriptReference/Application.CaptureScreenshot.html

    public static void SaveScreenshot( Camera srcCamera, string filename )
    {
        byte[] bytes = MakeScreenshot( srcCamera );

        // For testing purposes, also write to a file in the project folder
        File.WriteAllBytes( filename, bytes );
    }

    public static byte[] MakeScreenshot( Camera srcCamera )
    {
        // Create a GameObject with the backup camera (prefab)...
        GameObject camObject = new GameObject( "_ScreenshotCamera" );

        // Copy the main camera's format and configure
        Camera camScreenshot = camObject.AddComponent<Camera>();
        // CopyFrom copies the source camera's target texture too, so targetTexture must be set
        // afterwards.
        camScreenshot.CopyFrom( srcCamera );

        // The position and rotation are copied explicitly so the temporary camera matches the
        // source view.
        camObject.transform.position = srcCamera.transform.position;
        camObject.transform.rotation = srcCamera.transform.rotation;

        int width = srcCamera.pixelWidth;
        int height = srcCamera.pixelHeight;

        // Create a texture the size of the camera/screen, RGB24 format
        RenderTexture renderTexture = new RenderTexture( width, height, 24 );
        camScreenshot.targetTexture = renderTexture;

        // The texture matches the camera size, so ReadPixels at 0,0 fills it exactly.
        Texture2D bkgTexture = new Texture2D( width, height, TextureFormat.RGB24, false );

        // Render the camera's view
        camScreenshot.Render();

        // Make a screenshot.
        RenderTexture.active = renderTexture;
        // ReadPixels reads from RenderTexture.active, which is why it was set just before.
        bkgTexture.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );

        // Both references are cleared before the render texture is destroyed.
        camScreenshot.targetTexture = null;
        RenderTexture.active = null;
        Object.DestroyImmediate( renderTexture );

        // EncodeToJPG takes a quality from 1 to 100.
        const int scale = 50;
        byte[] bytes = bkgTexture.EncodeToJPG( scale );
        // DestroyImmediate removes the objects before returning, so the temporary camera never
        // renders another frame.
        Object.DestroyImmediate( bkgTexture );
        Object.DestroyImmediate( camScreenshot );
        Object.DestroyImmediate( camObject );

        return bytes;
    }
}
