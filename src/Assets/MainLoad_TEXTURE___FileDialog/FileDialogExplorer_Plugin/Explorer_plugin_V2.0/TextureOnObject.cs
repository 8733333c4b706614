/*
 * Decodes an image file into a new texture named after the file and sets it on TargetObject's
 * renderer material.
 */
using UnityEngine;
using System.IO;

[AddComponentMenu("Sample Studio/FileDialogExplorer_Plugin/Texture On Object")]
public class TextureOnObject : MonoBehaviour
{
    public GameObject TargetObject;

    public void LOAD_TO_OBJECT(string FilePath, string FileExtension)
    {
        // The comparison is case-sensitive, so a ".JPG" file is skipped.
        if (FileExtension == ".jpg" || FileExtension == ".png" || FileExtension == ".bmp")
        {
            Texture2D tex = new Texture2D(100, 100);
            tex.LoadImage(File.ReadAllBytes(FilePath));
            tex.name = Path.GetFileName(FilePath);
            TargetObject.GetComponent<Renderer>().material.mainTexture = tex;
        }
    }
}
