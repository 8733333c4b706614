/*
 * Saves user-built creations as text files with one value per line, plus a JPG thumbnail, in a
 * Data folder under the application data path; lists them as UI buttons; and rebuilds them in the
 * scene. Start makes sure the folders exist. _SAVE_ writes a root header and then a fifteen-line
 * record for each tagged part, and starts Capture, which photographs the object and then destroys
 * it. _GET_CREATIONS adds one button per save file, and each Spawn action calls _LOAD_, which
 * reads the same fixed line offsets back. When Photon is connected, objects are created through
 * PhotonNetwork and deleting is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using LostPolygon.DynamicWaterSystem;

/// <summary>
/// Derives from Photon.MonoBehaviour to get the photonView that _LOAD_ checks. It needs a
/// _Toy_Editing_Controller on the same GameObject and a Player_Controller on its parent for the
/// task and panel calls.
/// </summary>
public class Save_Load_System : Photon.MonoBehaviour
{
    /// <summary>
    /// Root folder for all saved data, set in Start to the application data path plus /Data. Every
    /// other path here is built by appending the folder fields below, so it must be set before any
    /// save, load or listing call.
    /// </summary>
    protected string MainPath_;
    public GameObject[] ObjectsToHide;
    public GameObject ObjectToUnhide;
    /// <summary>
    /// The folder names have slashes on both sides because paths are built by plain string
    /// concatenation, for example MainPath_ + "/Creations/" + name + extension.
    /// </summary>
    public string _FOLDER_Creations = "/Creations/";
    public string _FOLDER_Textures = "/Textures/";
    /// <summary>
    /// Only files with exactly this extension are listed as creations. Path.GetExtension includes
    /// the dot, and the == comparison in _GET_CREATIONS is case-sensitive.
    /// </summary>
    public string _FILE_Extension = ".santoy";
    /// <summary>
    /// Root of the creation that _LOAD_ is rebuilding. It is set while the header record is read,
    /// and every later part record is parented to it, so it must persist across loop passes.
    /// </summary>
    GameObject newObject;

    /// <summary>
    /// Parts detached from the saved root during _SAVE_, kept so they can be re-attached once the
    /// file is written. The list is cleared at the start of each save.
    /// </summary>
    private List<GameObject> Childs_Mine = new List<GameObject>();

    /// <summary>
    /// Number of creation files found by the latest _GET_CREATIONS call; it is used only for the
    /// three-or-more task check.
    /// </summary>
    private int counter;

    void Start()
    {
        // The directory check runs right after the path is set, so the folders exist before any
        // save, load or listing.
        MainPath_ = Application.dataPath + "/Data";
        Check_Files();
    }

    void Update()
    {
    }

    /// <summary>
    /// Calls Restore_Files when any of the three folders is missing, or when the existence checks
    /// throw an IOException. When all three exist it only logs.
    /// </summary>
    void Check_Files()
    {
        try
        {
            if (Directory.Exists(MainPath_) && Directory.Exists(MainPath_ + _FOLDER_Creations) && Directory.Exists(MainPath_ + _FOLDER_Textures))
            {
                _DEBUG("Data has been successfully checked and set.");
            }

            else
            {
                Restore_Files();
            }

        }

        catch(IOException)
        {
            Restore_Files();
        }
    }

    /// <summary>
    /// Directory.CreateDirectory does nothing for a folder that already exists, so recreating all
    /// three is harmless when only one was missing. Failures are logged and not rethrown.
    /// </summary>
    void Restore_Files()
    {
        try
        {
            Directory.CreateDirectory(MainPath_);
            Directory.CreateDirectory(MainPath_ + _FOLDER_Creations);
            Directory.CreateDirectory(MainPath_ + _FOLDER_Textures);
        }

        catch(IOException)
        {
            _DEBUG("A problem has been occured during file restoring...");
        }
    }

    /// <summary>
    /// Coroutine started by _SAVE_ after the save file is closed. It swaps the listed scene objects
    /// for the thumbnail view, grabs the whole screen as a JPG at Path, restores visibility and
    /// destroys _Object, so saving removes the creation from the scene.
    /// </summary>
    public IEnumerator Capture(string  Path, GameObject _Object)
    {
        foreach(GameObject oneGM in ObjectsToHide)
        {
            oneGM.SetActive(false);
        }
        ObjectToUnhide.SetActive(true);

        // Waiting until the end of the frame lets the hide/show changes render first; ReadPixels
        // then copies that finished frame into the texture.
        yield return new WaitForEndOfFrame();

        // The texture is the size of the screen and has mipmaps. Apply uploads the copied pixels
        // before they are encoded.
        Texture2D ScreenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        ScreenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ScreenShot.Apply();

        if(File.Exists(Path))
        {
            // An existing thumbnail is deleted, and the coroutine waits 0.2 seconds before the
            // file is recreated and written. Apart from that wait, both branches end the same way.
            File.Delete(Path);
            yield return new WaitForSeconds(0.2f);
            // The stream from File.Create is disposed at once, so its handle is released before
            // WriteAllBytes opens the file again.
            File.Create(Path).Dispose();
            File.WriteAllBytes(Path, ScreenShot.EncodeToJPG());
            // The screenshot texture is destroyed once it has been encoded, because nothing else
            // refers to it.
            Destroy(ScreenShot);


            foreach (GameObject oneGM in ObjectsToHide)
            {
                oneGM.SetActive(true);
            }
            ObjectToUnhide.SetActive(false);
            // Destroying the passed object is what removes the just-saved creation from the scene.
            Destroy(_Object);
            yield return 0;
        }

        else
        {
            File.Create(Path).Dispose();
            File.WriteAllBytes(Path, ScreenShot.EncodeToJPG());
            Destroy(ScreenShot);


            foreach (GameObject oneGM in ObjectsToHide)
            {
                oneGM.SetActive(true);
            }
            ObjectToUnhide.SetActive(false);
            Destroy(_Object);
            yield return 0;
        }

    }

    /// <summary>
    /// Writes _Object to the Creations folder as _Name plus _FILE_Extension. The header order is
    /// type, name, object name (later used as the prefab name), function type, speed, then texture
    /// name and r, g, b (only if the root has a Renderer), then scale x, y, z. Each scene object
    /// whose root is named like _Object and that has Object_Identity then adds fifteen lines.
    /// _LOAD_ reads these at fixed offsets, so any change here must be mirrored there.
    /// </summary>
    public void _SAVE_(GameObject _Object, string _Type, string _Name)
    {
        Childs_Mine.Clear();

        try
        {
            // The file must exist before it is opened with FileMode.Truncate below, which throws
            // on a missing file. An existing file is deleted and recreated empty.
            if (File.Exists(MainPath_ + _FOLDER_Creations + _Name + _FILE_Extension))
            {
                File.Delete(MainPath_ + _FOLDER_Creations + _Name + _FILE_Extension);
                File.Create(MainPath_ + _FOLDER_Creations + _Name + _FILE_Extension).Dispose();
                
            }

            else
            {
                File.Create(MainPath_ + _FOLDER_Creations + _Name + _FILE_Extension).Dispose();
            }

            // The stream and writer are using declarations, disposed when the try block exits. The
            // final loop pass also disposes them explicitly before the thumbnail is taken.
            string _SavePath = MainPath_ + _FOLDER_Creations + _Name + _FILE_Extension;
            using FileStream _FileStream = new FileStream(_SavePath, FileMode.Truncate);
            using StreamWriter _StreamWriter = new StreamWriter(_FileStream);


            _StreamWriter.WriteLine(_Type);

            _StreamWriter.WriteLine(_Name);

            _StreamWriter.WriteLine(_Object.name);

            // Without a _Functions_Engine, the placeholders None and 0 keep the header length
            // fixed. _LOAD_ skips adding the component when it reads None.
            if(_Object.GetComponent<_Functions_Engine>())
            {
                _StreamWriter.WriteLine(_Object.GetComponent<_Functions_Engine>().FunctionType.ToString());

                _StreamWriter.WriteLine(_Object.GetComponent<_Functions_Engine>().Speed.ToString());
            }
            else
            {
                _StreamWriter.WriteLine("None");

                _StreamWriter.WriteLine("0");
            }


            // Colour channels are written with WriteLine(float) and scales with ToString, both in
            // the current culture. _LOAD_ parses them with float.Parse in that same culture.
            if(_Object.transform.GetComponent<Renderer>())
            {

                if(_Object.GetComponent<Renderer>().material.mainTexture != null)
                {
                    _StreamWriter.WriteLine(_Object.GetComponent<Renderer>().material.mainTexture.name);
                }

                else
                {
                   _StreamWriter.WriteLine("NoTexture");
                }

                _StreamWriter.WriteLine(_Object.GetComponent<Renderer>().material.color.r);

                _StreamWriter.WriteLine(_Object.GetComponent<Renderer>().material.color.g);

                _StreamWriter.WriteLine(_Object.GetComponent<Renderer>().material.color.b);
            }

            _StreamWriter.WriteLine(_Object.transform.localScale.x.ToString());

            _StreamWriter.WriteLine(_Object.transform.localScale.y.ToString());

            _StreamWriter.WriteLine(_Object.transform.localScale.z.ToString());

            // The root is detached and moved to the origin with identity rotation. This records
            // the part poses below in the frame that _LOAD_ recreates before it attaches parts.
            _Object.transform.parent = null;
            _Object.transform.position = Vector3.zero;
            _Object.transform.rotation = Quaternion.identity;

            // Scans every GameObject in the scene, calling FindObjectsOfType again on each pass. A
            // match needs its top-level ancestor to have exactly _Object's name (after detaching,
            // that ancestor is _Object itself) and an Object_Identity component.
            for (int i = 0; i < FindObjectsOfType(typeof(GameObject)).Length; i++)
            {
                GameObject _Active = FindObjectsOfType(typeof(GameObject))[i] as GameObject;

                if(_Active.transform.root.name == _Object.name)
                {
                    if(_Active.GetComponent<Object_Identity>())
                    {
                            // Each part is detached before it is recorded, so its position,
                            // rotation and scale are written as world values. It is re-attached at
                            // the end through Childs_Mine.
                            _Active.transform.parent = null;

                            // Record layout, fifteen lines: original prefab name, position x, y,
                            // z, rotation quaternion x, y, z, w, scale x, y, z, texture name or
                            // NoTexture, colour r, g, b.
                            _StreamWriter.WriteLine(_Active.GetComponent<Object_Identity>().MyOriginalName);

                            _StreamWriter.WriteLine(_Active.transform.position.x.ToString());

                            _StreamWriter.WriteLine(_Active.transform.position.y.ToString());

                            _StreamWriter.WriteLine(_Active.transform.position.z.ToString());



                            _StreamWriter.WriteLine(_Active.transform.rotation.x.ToString());

                            _StreamWriter.WriteLine(_Active.transform.rotation.y.ToString());

                            _StreamWriter.WriteLine(_Active.transform.rotation.z.ToString());

                            _StreamWriter.WriteLine(_Active.transform.rotation.w.ToString());

                            _StreamWriter.WriteLine(_Active.transform.localScale.x.ToString());

                            _StreamWriter.WriteLine(_Active.transform.localScale.y.ToString());

                            _StreamWriter.WriteLine(_Active.transform.localScale.z.ToString());


                            // The material comes from the part's first child. If that child has no
                            // Renderer, it comes from the child's own first child. _LOAD_ applies
                            // colour in the same places.
                            if (_Active.transform.GetChild(0).GetComponent<Renderer>())
                            {
                                if (_Active.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture != null)
                                {
                                    _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture.name);
                                }

                                else
                                {
                                    _StreamWriter.WriteLine("NoTexture");
                                }

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetComponent<Renderer>().material.color.r);

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetComponent<Renderer>().material.color.g);

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetComponent<Renderer>().material.color.b);
                            }

 
                            else
                            {
                                if (_Active.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture != null)
                                {
                                    _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture.name);
                                }

                                else
                                {
                                    _StreamWriter.WriteLine("NoTexture");
                                }

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color.r);

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color.g);

                                _StreamWriter.WriteLine(_Active.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color.b);
                            }

                            Childs_Mine.Add(_Active);


                    }
                }
                 
                // The last scan index finishes the save: the file is closed, the detached parts
                // are re-attached, and the thumbnail is started. The break then ends the loop.
                if (i >= FindObjectsOfType(typeof(GameObject)).Length - 1)
                {
                    _DEBUG("Saving has been completed successfully...");
                    _StreamWriter.Dispose();
                    _FileStream.Close();

                    foreach (GameObject _Child in Childs_Mine)
                    {
                        _Child.transform.parent = _Object.transform;
                    }

                    // Moving the root to the edit position and tipping it -90 degrees about x
                    // happen after the re-attach, so the parts move with it into the screenshot.
                    _Object.transform.position = GetComponent<_Toy_Editing_Controller>()._Edit_Functions__Pos.position;

                    _Object.transform.Rotate(-90, 0, 0);

                    // Capture runs over later frames and destroys _Object when it ends, so later
                    // code must not rely on _Object staying in the scene.
                    StartCoroutine(Capture(MainPath_ + _FOLDER_Creations + _Name + "_Thumbnail.jpg", _Object));


                    // The saved notice plays two seconds later through PlayAnim. The call uses the
                    // method name as a string, so renaming PlayAnim breaks it.
                    Invoke("PlayAnim", 2);
                    //STOP THE FLOW OF LOOP 
                    break;
                }

            }
        }

        catch(IOException)
        {
            _DEBUG("A problem has been occured during construction saving...");
        }



    }

    /// <summary>
    /// Plays the Animation on the editing controller's ToySaved_INFO object. _SAVE_ invokes it by
    /// name.
    /// </summary>
    public void PlayAnim()
    {
        GetComponent<_Toy_Editing_Controller>().ToySaved_INFO.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Rebuilds a creation from a save file. The first pass (i = 0) reads the twelve-line header
    /// and sets i to 11, so the loop increment lands on 12. Each later pass reads one fifteen-line
    /// part record and adds 14. A missing file returns without effect. Only IOException is caught,
    /// so a bad number makes float.Parse throw out of this method.
    /// </summary>
    public void _LOAD_(string _Path)
    {
        try
        {
            if (File.Exists(_Path))
            {
            }

            else
            {
                return;
            }

            newObject = null;

            // Example: a root with two parts has 12 + 2 × 15 = 42 lines. Passes start at 0, 12 and
            // 27, and the finishing check fires after the third pass, when i reaches 41, the last
            // line index.
            for (int i = 0; i < File.ReadAllLines(_Path).Length; i++)
            {
                if (i <= 11)
                {
                    if (!PhotonNetwork.connected)
                    {
                        if (File.ReadAllLines(_Path)[i] == "PLANE")
                        {
                            newObject = Instantiate(Resources.Load("PLANE/" + File.ReadAllLines(_Path)[i + 2]), Vector3.zero, Quaternion.identity) as GameObject;

                            newObject.name = File.ReadAllLines(_Path)[i + 1];

                            newObject = newObject.transform.GetChild(0).gameObject;
                        }

                        if (File.ReadAllLines(_Path)[i] == "SHIP")
                        {
                            newObject = Instantiate(Resources.Load("SHIP/" + File.ReadAllLines(_Path)[i + 2]), Vector3.zero, Quaternion.identity) as GameObject;

                            newObject.name = File.ReadAllLines(_Path)[i + 1];

                            newObject = newObject.transform.GetChild(0).gameObject;
                        }

                        if (File.ReadAllLines(_Path)[i] == "VEHICLE")
                        {
                            newObject = Instantiate(Resources.Load("VEHICLE/" + File.ReadAllLines(_Path)[i + 2]), Vector3.zero, Quaternion.identity) as GameObject;

                            newObject.name = File.ReadAllLines(_Path)[i + 1];

                            newObject = newObject.transform.GetChild(0).gameObject;
                        }
                    }

                    else
                    {
                        newObject = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i + 2], Vector3.zero, Quaternion.identity, 0);

                        newObject.name = File.ReadAllLines(_Path)[i + 1];

                        newObject = newObject.transform.GetChild(0).gameObject;
                    }



                    //Parent properties only set here!

                    if (File.ReadAllLines(_Path)[i + 3] != "None")
                    {
                        if (File.ReadAllLines(_Path)[i + 3] == "SeaController")
                        {
                            newObject.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.SeaController;

                            newObject.GetComponent<_Functions_Engine>().Speed = float.Parse(File.ReadAllLines(_Path)[i + 4]);
                        }

                        if (File.ReadAllLines(_Path)[i + 3] == "LandController")
                        {
                            newObject.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.LandController;

                            newObject.GetComponent<_Functions_Engine>().Speed = float.Parse(File.ReadAllLines(_Path)[i + 4]);
                        }

                        if (File.ReadAllLines(_Path)[i + 3] == "HelicopterController")
                        {
                            newObject.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.HelicopterController;

                            newObject.GetComponent<_Functions_Engine>().Speed = float.Parse(File.ReadAllLines(_Path)[i + 4]);
                        }

                        if (File.ReadAllLines(_Path)[i + 3] == "AirplaneController")
                        {
                            newObject.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.AirplaneController;

                            newObject.GetComponent<_Functions_Engine>().Speed = float.Parse(File.ReadAllLines(_Path)[i + 4]);
                        }





                    }

                    else
                    {

                    }

                    // A custom texture is read by file name from the Textures folder; a name with
                    // no file there leaves the prefab's texture as it is. LoadImage replaces the
                    // 100×100 placeholder size with the image's own size.
                    if (File.ReadAllLines(_Path)[i + 5] != "NoTexture")
                    {

                        if (File.Exists(MainPath_ + _FOLDER_Textures + File.ReadAllLines(_Path)[i + 5]))
                        {
                            byte[] _Internal_CustomTexture = File.ReadAllBytes(MainPath_ + _FOLDER_Textures + File.ReadAllLines(_Path)[i + 5]);
                            Texture2D _Final_CustomTexture = new Texture2D(100, 100);
                            _Final_CustomTexture.LoadImage(_Internal_CustomTexture);

                            _Final_CustomTexture.name = File.ReadAllLines(_Path)[i + 5];

                            newObject.GetComponent<Renderer>().material.mainTexture = _Final_CustomTexture;
                        }
                    }

                    newObject.GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 6]), float.Parse(File.ReadAllLines(_Path)[i + 7]), float.Parse(File.ReadAllLines(_Path)[i + 8]));

                    // The original collider is replaced with a BoxCollider. Destroy is deferred to
                    // the end of the frame, so both colliders exist briefly.
                    Destroy(newObject.GetComponent<Collider>());

                    newObject.AddComponent<BoxCollider>();

                    GameObject newParent = newObject.transform.parent.gameObject;
                    newObject.transform.parent = null;
                    newObject.name = newParent.name;
                    Destroy(newParent);

                    newObject.transform.localScale = new Vector3(float.Parse(File.ReadAllLines(_Path)[i + 9]), float.Parse(File.ReadAllLines(_Path)[i + 10]), float.Parse(File.ReadAllLines(_Path)[i + 11]));

                    // The root is reset to the origin with identity rotation before parts are
                    // attached, which matches the pose _SAVE_ gave it when their world values were
                    // recorded.
                    newObject.transform.position = Vector3.zero;
                    newObject.transform.localPosition = Vector3.zero;
                    newObject.transform.rotation = Quaternion.identity;

                    // Together with the loop increment, this moves i from 0 to 12, the first part
                    // record.
                    i += 11;
                }

                else
                {
                    // Reads one part record starting at line i. Names longer than seven characters
                    // are matched by a PLANE, SHIP or VEHICLE prefix; the length guard keeps
                    // Substring(0, 7) in range. The full name serves as both the Resources path
                    // inside that folder and the network prefab name. Shorter names are handled
                    // only when they equal _Light, which offline comes from PLANE/_Light.
                    GameObject newChild = null;


                    if(File.ReadAllLines(_Path)[i].Length > 7)
                    {
                        if (!PhotonNetwork.connected)
                        {
                            if (File.ReadAllLines(_Path)[i].Substring(0, 5) == "PLANE")
                            {
                                newChild = Instantiate(Resources.Load("PLANE/" + File.ReadAllLines(_Path)[i]), Vector3.zero, Quaternion.identity) as GameObject;
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }

                            if (File.ReadAllLines(_Path)[i].Substring(0, 4) == "SHIP")
                            {
                                newChild = Instantiate(Resources.Load("SHIP/" + File.ReadAllLines(_Path)[i]), Vector3.zero, Quaternion.identity) as GameObject;
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }

                            if (File.ReadAllLines(_Path)[i].Substring(0, 7) == "VEHICLE")
                            {
                                newChild = Instantiate(Resources.Load("VEHICLE/" + File.ReadAllLines(_Path)[i]), Vector3.zero, Quaternion.identity) as GameObject;
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }

                            else if(File.ReadAllLines(_Path)[i] == "_Light")
                            {
                                newChild = Instantiate(Resources.Load("PLANE/_Light"), Vector3.zero, Quaternion.identity) as GameObject;
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }
                        }

                        else
                        {
                            if (File.ReadAllLines(_Path)[i].Substring(0, 5) == "PLANE")
                            {
                                newChild = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i], Vector3.zero, Quaternion.identity,0);
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }

                            if (File.ReadAllLines(_Path)[i].Substring(0, 4) == "SHIP")
                            {
                                newChild = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i], Vector3.zero, Quaternion.identity,0);
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }

                            if (File.ReadAllLines(_Path)[i].Substring(0, 7) == "VEHICLE")
                            {
                                newChild = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i], Vector3.zero, Quaternion.identity,0);
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }
                            else if (File.ReadAllLines(_Path)[i] == "_Light")
                            {
                                newChild = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i], Vector3.zero, Quaternion.identity,0);
                                newChild.name = File.ReadAllLines(_Path)[i];
                            }
                        }
                    }

                    else
                    {
                        if (File.ReadAllLines(_Path)[i] == "_Light")
                        {
                            if (!PhotonNetwork.connected)
                            {
                                newChild = Instantiate(Resources.Load("PLANE/_Light"), Vector3.zero, Quaternion.identity) as GameObject;
                            }

                            else
                            {
                                newChild = PhotonNetwork.Instantiate(File.ReadAllLines(_Path)[i], Vector3.zero, Quaternion.identity,0);
                            }


                            newChild.name = File.ReadAllLines(_Path)[i];
                        }
                    }


                    // Position, rotation and scale are set in world space before parenting.
                    // Assigning Transform.parent keeps the world pose, so the part lands where it
                    // sat relative to the root at save time.
                    newChild.transform.position = new Vector3(float.Parse(File.ReadAllLines(_Path)[i + 1]), float.Parse(File.ReadAllLines(_Path)[i + 2]), float.Parse(File.ReadAllLines(_Path)[i + 3]));

                    newChild.transform.rotation = new Quaternion(float.Parse(File.ReadAllLines(_Path)[i + 4]), float.Parse(File.ReadAllLines(_Path)[i + 5]), float.Parse(File.ReadAllLines(_Path)[i + 6]), float.Parse(File.ReadAllLines(_Path)[i + 7]));

                    newChild.transform.localScale = new Vector3(float.Parse(File.ReadAllLines(_Path)[i + 8]), float.Parse(File.ReadAllLines(_Path)[i + 9]), float.Parse(File.ReadAllLines(_Path)[i + 10]));

                    newChild.transform.parent = newObject.transform;

                    // The texture (line i + 11) and colour (lines i + 12 to i + 14) go to the
                    // part's first child if it has a Renderer. Otherwise they go to every Renderer
                    // among that child's own children. A named texture missing from the Textures
                    // folder still gets its colour.
                    if (File.ReadAllLines(_Path)[i + 11] != "NoTexture")
                    {
                        if (File.Exists(MainPath_ + _FOLDER_Textures + File.ReadAllLines(_Path)[i + 11]))
                        {
                            byte[] _Internal_CustomTexture = File.ReadAllBytes(MainPath_ + _FOLDER_Textures + File.ReadAllLines(_Path)[i + 11]);
                            Texture2D _Final_CustomTexture = new Texture2D(100, 100);
                            _Final_CustomTexture.LoadImage(_Internal_CustomTexture);

                            _Final_CustomTexture.name = File.ReadAllLines(_Path)[i + 11];
                            
                            if (newChild.transform.GetChild(0).GetComponent<Renderer>())
                            {
                                newChild.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = _Final_CustomTexture;

                                newChild.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                            }
                            else
                            {
                                foreach(Transform _Loop in newChild.transform.GetChild(0))
                                {
                                    if(_Loop.GetComponent<Renderer>())
                                    {
                                        _Loop.GetComponent<Renderer>().material.mainTexture = _Final_CustomTexture;

                                        _Loop.GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                                    }
                                }
                            }
                        }

                        else
                        {
                            if (newChild.transform.GetChild(0).GetComponent<Renderer>())
                            {
                                newChild.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                            }

                            else
                            {
                                foreach (Transform _Loop in newChild.transform.GetChild(0))
                                {
                                    if (_Loop.GetComponent<Renderer>())
                                    {
                                        _Loop.GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        if (newChild.transform.GetChild(0).GetComponent<Renderer>())
                        {
                            newChild.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                        }

                        else
                        {
                            foreach (Transform _Loop in newChild.transform.GetChild(0))
                            {
                                if (_Loop.GetComponent<Renderer>())
                                {
                                    _Loop.GetComponent<Renderer>().material.color = new Color(float.Parse(File.ReadAllLines(_Path)[i + 12]), float.Parse(File.ReadAllLines(_Path)[i + 13]), float.Parse(File.ReadAllLines(_Path)[i + 14]));
                                }
                            }
                        }
                    }
                    // A part flagged ImSail is replaced by a plain local copy made with
                    // Instantiate under the root, keeping its local position, rotation and scale.
                    // The original is removed with Destroy, or with PhotonNetwork.Destroy when
                    // online and this component's photonView is not locally owned.
                    if (newChild.GetComponent<Object_Identity>() && newChild.GetComponent<Object_Identity>().ImSail)
                    {
                        if (!PhotonNetwork.connected)
                        {
                            GameObject _Last = newChild;
                            newChild = Instantiate(newChild, newObject.transform) as GameObject;
                            newChild.transform.localPosition = _Last.transform.localPosition;
                            newChild.transform.localRotation = _Last.transform.localRotation;
                            newChild.transform.localScale = _Last.transform.localScale;
                            Destroy(_Last);
                        }

                        else
                        {
                            if (photonView.isMine)
                            {
                                GameObject _Last = newChild;
                                newChild = Instantiate(newChild, newObject.transform) as GameObject;

                                newChild.transform.localPosition = _Last.transform.localPosition;
                                newChild.transform.localRotation = _Last.transform.localRotation;
                                newChild.transform.localScale = _Last.transform.localScale;
                                Destroy(_Last);
                            }
                            else
                            {
                                GameObject _Last = newChild;
                                newChild = Instantiate(newChild, newObject.transform) as GameObject;

                                newChild.transform.localPosition = _Last.transform.localPosition;
                                newChild.transform.localRotation = _Last.transform.localRotation;
                                newChild.transform.localScale = _Last.transform.localScale;
                                PhotonNetwork.Destroy(_Last);
                            }



                        }
                    }
                  
                    // Only the root keeps its collider: the one on the part's first child is
                    // removed, and that Destroy takes effect at the end of the frame.
                    Destroy(newChild.transform.GetChild(0).GetComponent<Collider>());
                    // With the loop increment, this moves i forward by 15, to the next record's
                    // name line.
                    i += 14;
                }

                // Once i reaches the last line index, the rebuilt root becomes a physics object
                // two units in front of this transform. It is tipped -90 degrees about x and gets
                // a Rigidbody with mass 6 and a BuoyancyForce with the drag and splash values
                // below. The loop then stops.
                if (i >= File.ReadAllLines(_Path).Length - 1)
                {
                    newObject.transform.position = transform.position + transform.forward*2;
                    newObject.AddComponent<Rigidbody>().mass = 6;
                    newObject.transform.Rotate(-90, 0, 0);
                    newObject.AddComponent<BuoyancyForce>();

                    newObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    newObject.GetComponent<BuoyancyForce>().DragInFluid = 4;
                    newObject.GetComponent<BuoyancyForce>().SplashForceFactor = 24;

                    //STOP THE FLOW OF LOOP
                    break;
                }

            }
        }

        catch(IOException)
        {
            _DEBUG("A problem has been occured during construction saving...");
        }

    }


    /// <summary>
    /// Shows MainContent and refills its scroll list. A fresh ContentPrefab instance becomes the
    /// ScrollRect content, and one ButtonPrefab instance is added for each file in the Creations
    /// folder that has the save extension. The two branches differ only in destroying an existing
    /// content view and in the placeholder texture size.
    /// </summary>
    public void _GET_CREATIONS(GameObject MainContent, GameObject ContentPrefab, GameObject ButtonPrefab)
    {
        counter = 0;

        MainContent.SetActive(true);



        // FindChild looks up direct children by name, so the hierarchy must be MainContent, then
        // Contentas, then Viewport.
        GameObject Viewport = MainContent.transform.FindChild("Contentas").FindChild("Viewport").gameObject;
        if(Viewport.transform.childCount > 0)
        {
            // Only the first child is removed, and Destroy takes effect at the end of the frame,
            // so the old content briefly sits beside the new one.
            Destroy(Viewport.transform.GetChild(0).gameObject);

            GameObject newContentView = Instantiate(ContentPrefab, MainContent.transform.FindChild("Contentas").FindChild("Viewport")) as GameObject;
            MainContent.transform.FindChild("Contentas").GetComponent<ScrollRect>().content = newContentView.GetComponent<RectTransform>();
            newContentView.transform.localScale = Vector3.one;
            newContentView.transform.position = Vector3.zero;
            newContentView.transform.rotation = Quaternion.identity;
            newContentView.transform.localPosition = Vector3.zero;
            newContentView.transform.localRotation = Quaternion.identity;

            if (Directory.GetFiles(MainPath_ + _FOLDER_Creations).Length > 0)
            {
                foreach (string file in Directory.GetFiles(MainPath_ + _FOLDER_Creations))
                {
                    if (Path.GetExtension(Path.GetFileName(file)) == _FILE_Extension)
                    {
                        counter++;
                        var newButton = Instantiate(ButtonPrefab, newContentView.transform) as GameObject;
                        newButton.transform.localScale = Vector3.one;
                        newButton.transform.position = Vector3.zero;
                        newButton.transform.rotation = Quaternion.identity;
                        // The button's name holds the full save path. The Spawn listener reads it
                        // back and passes it to _LOAD_.
                        newButton.name = file;

                        newButton.transform.FindChild("Name").GetComponent<Text>().text = Path.GetFileNameWithoutExtension(file);

                        // The thumbnail is looked up as the file's name plus _Thumbnail.jpg beside
                        // the save file, which is the path Capture writes. Without one, the button
                        // keeps its prefab image. The sprite spans the whole loaded texture with
                        // its pivot at the bottom-left corner.
                        if (File.Exists(MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg"))
                        {
                            byte[] _Internal_CustomTexture = File.ReadAllBytes(MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg");
                            Texture2D _Final_CustomTexture = new Texture2D(100, 100);
                            _Final_CustomTexture.LoadImage(_Internal_CustomTexture);
                            Sprite _Final_Sprite = Sprite.Create(_Final_CustomTexture, new Rect(0, 0, _Final_CustomTexture.width, _Final_CustomTexture.height), Vector2.zero);

                            _Final_CustomTexture.name = Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg";
                            _Final_Sprite.name = _Final_CustomTexture.name;

                            newButton.transform.FindChild("Img").GetComponent<Image>().sprite = _Final_Sprite;
                        }


                        // newButton and file are declared per loop pass, so each listener captures
                        // its own button and paths.
                        newButton.transform.FindChild("Spawn").GetComponent<Button>().onClick.AddListener(() => { _F_SPAWN_Creation(newButton.name); });

                        // The Delete action is wired only offline; online the Delete button is
                        // made non-interactable.
                        if (!PhotonNetwork.connected)
                        {

                            newButton.transform.FindChild("Delete").GetComponent<Button>().onClick.AddListener(() => { _F_DELETE_Creation(newButton, file, MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg"); });

                        }

                        else
                        {

                            newButton.transform.FindChild("Delete").GetComponent<Button>().interactable = false;

                        }

                    }
                }

                // When online with three or more creation files, task 1 is completed through the
                // parent's Player_Controller, unless PlayerPrefs already records it as Completed.
                if (counter > 2 && PhotonNetwork.connected && PlayerPrefs.GetString("TASK_1") != "Completed")
                {
                    transform.parent.GetComponent<Player_Controller>()._TASK_Completed_Void(1, "TASK_1");
                }
            }
        }
        else
        {
            GameObject newContentView = Instantiate(ContentPrefab, MainContent.transform.FindChild("Contentas").FindChild("Viewport")) as GameObject;
            MainContent.transform.FindChild("Contentas").GetComponent<ScrollRect>().content = newContentView.GetComponent<RectTransform>();
            newContentView.transform.localScale = Vector3.one;
            newContentView.transform.position = Vector3.zero;
            newContentView.transform.rotation = Quaternion.identity;
            newContentView.transform.localPosition = Vector3.zero;
            newContentView.transform.localRotation = Quaternion.identity;

            if (Directory.GetFiles(MainPath_ + _FOLDER_Creations).Length > 0)
            {
                foreach (string file in Directory.GetFiles(MainPath_ + _FOLDER_Creations))
                {
                    if (Path.GetExtension(Path.GetFileName(file)) == _FILE_Extension)
                    {
                        counter++;
                        var newButton = Instantiate(ButtonPrefab, newContentView.transform) as GameObject;
                        newButton.transform.localScale = Vector3.one;
                        newButton.transform.position = Vector3.zero;
                        newButton.transform.rotation = Quaternion.identity;
                        newButton.name = file;

                        newButton.transform.FindChild("Name").GetComponent<Text>().text = Path.GetFileNameWithoutExtension(file);

                        if (File.Exists(MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg"))
                        {
                            byte[] _Internal_CustomTexture = File.ReadAllBytes(MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg");
                            // The 200×100 size is only a placeholder; LoadImage resizes the
                            // texture to the JPG's own dimensions.
                            Texture2D _Final_CustomTexture = new Texture2D(200, 100);
                            _Final_CustomTexture.LoadImage(_Internal_CustomTexture);
                            Sprite _Final_Sprite = Sprite.Create(_Final_CustomTexture, new Rect(0, 0, _Final_CustomTexture.width, _Final_CustomTexture.height), Vector2.zero);

                            _Final_CustomTexture.name = Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg";
                            _Final_Sprite.name = _Final_CustomTexture.name;

                            newButton.transform.FindChild("Img").GetComponent<Image>().sprite = _Final_Sprite;
                        }


                        newButton.transform.FindChild("Spawn").GetComponent<Button>().onClick.AddListener(() => { _F_SPAWN_Creation(newButton.name); });

                        if (!PhotonNetwork.connected)
                        {

                            newButton.transform.FindChild("Delete").GetComponent<Button>().onClick.AddListener(() => { _F_DELETE_Creation(newButton, file, MainPath_ + _FOLDER_Creations + Path.GetFileNameWithoutExtension(file) + "_Thumbnail.jpg"); });
                        }

                        else
                        {

                            newButton.transform.FindChild("Delete").GetComponent<Button>().interactable = false;

                        }
                    }
                }

                if (counter > 2 && PhotonNetwork.connected && PlayerPrefs.GetString("TASK_1") != "Completed")
                {
                    transform.parent.GetComponent<Player_Controller>()._TASK_Completed_Void(1, "TASK_1");
                }
            }
        }

    }

    /// <summary>
    /// Spawns the creation at ObjName, a full save path, and then closes the creations panel.
    /// Offline, the Player_Controller is reached through the editing controller's MyPlayer; online,
    /// through this object's root. When online, task 3 is reported with index 2 unless PlayerPrefs
    /// marks it Completed.
    /// </summary>
    public void _F_SPAWN_Creation(string ObjName)
    {
        _LOAD_(ObjName);

        if (!PhotonNetwork.connected)
        {
            GetComponent<_Toy_Editing_Controller>().MyPlayer.GetComponent<Player_Controller>().DISABLE_CREATIONS();
        }

        else
        {
            transform.root.GetComponent<Player_Controller>().DISABLE_CREATIONS();
        }

        if (PhotonNetwork.connected && PlayerPrefs.GetString("TASK_3") != "Completed")
        {
            transform.parent.GetComponent<Player_Controller>()._TASK_Completed_Void(2, "TASK_3");
        }
    }

    /// <summary>
    /// Button.name holds the same path as FilePath, so the second delete targets a file that is
    /// already gone; File.Delete does not throw for a missing file. The button is destroyed only
    /// when no IOException occurred.
    /// </summary>
    public void _F_DELETE_Creation(GameObject Button, string FilePath, string ThumbnailPath)
    {
        try
        {
            File.Delete(Button.name);
            File.Delete(FilePath);
            File.Delete(ThumbnailPath);
        }

        catch(IOException)
        {
            return;
        }

        Destroy(Button);
    }

    /// <summary>
    /// Single logging point for the status messages in this class, all sent through Debug.Log.
    /// </summary>
    void _DEBUG(string Message)
    {
        Debug.Log(Message);
    }
}
