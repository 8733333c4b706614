using UnityEngine;

public class Object_Identity : MonoBehaviour
{
    //Name of the part's prefab, saved in the toy's file
    public string MyOriginalName;
    public bool ImSail;
    public GameObject My_Symmetry_Object;

    //Gives the symmetry twin the colour and texture of my model
    public void _SHARE_MyMaterial()
    {
        if (My_Symmetry_Object == null)
        {
            return;
        }

        Transform Mine = transform.GetChild(0);
        Transform Twin = My_Symmetry_Object.transform.GetChild(0);
        _SHARE_Renderer(Mine, Twin);
        for (int i = 0; i < Mine.childCount && i < Twin.childCount; i++)
        {
            _SHARE_Renderer(Mine.GetChild(i), Twin.GetChild(i));
        }
    }

    void _SHARE_Renderer(Transform From, Transform To)
    {
        if (From.GetComponent<Renderer>() && To.GetComponent<Renderer>())
        {
            To.GetComponent<Renderer>().material.color = From.GetComponent<Renderer>().material.color;
            To.GetComponent<Renderer>().material.mainTexture = From.GetComponent<Renderer>().material.mainTexture;
        }
    }
}
