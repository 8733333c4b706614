/*
 * Shows a file's whole text in TargetText, but only when the passed extension equals
 * _Extension_SpecialFile of the _FileDialogExplorer_ on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

[AddComponentMenu("Sample Studio/FileDialogExplorer_Plugin/Simulate Text")]
public class SimulateText : MonoBehaviour
{
    public Text TargetText;

    public void LOAD_TO_OBJECT(string FilePath, string FileExtension)
    {
        if (FileExtension == GetComponent<_FileDialogExplorer_>()._Extension_SpecialFile)
        {
            TargetText.text = File.ReadAllText(FilePath);
        }
    }
}
