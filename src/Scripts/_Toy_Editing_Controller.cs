/*
 * Runs an in-scene toy builder in three stages (construct, paint and functions) from one Update
 * loop. While IN_EDITOR_ is set, that loop casts a mouse ray each frame and branches on
 * _EditorType. _MySelectedRoot is the toy being built, _SELECTED_Object is whatever the mouse is
 * carrying, hitGm is the hover-highlighted piece and mySymmetryObject is the mirrored twin of a
 * carried part. CONTINUE_EDITOR moves the toy to the next stage's anchor, _CANCEL_EDITOR drops it
 * as a loose physics object, and _F_TOYMULTIPLAYER hands it to Save_Load_System and returns
 * control to the player. Each transition hides the other stages' palettes, buttons and anchors
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;

/// <summary>
/// Expects _EDITOR_Movement_Camera and Save_Load_System on the same GameObject, since it reaches
/// both through GetComponent, and a MyPlayer carrying Player_Controller. Many lookups go by name:
/// the colliders OK_n, CANCEL_n, POS, Table, Table2, Table3 and CBucket, the tags Root and Obj, and
/// the child objects ToyName, Place, FUNCTION and TXT. Renaming any of these in the scene stops the
/// matching branch from firing.
/// </summary>
public class _Toy_Editing_Controller : MonoBehaviour
{
    /// <summary>
    /// Stage selector read by Update. _EditorType is not assigned anywhere in this class;
    /// CONTINUE_EDITOR moves objects to the next stage's anchor but leaves this value as it is.
    /// </summary>
    public enum _Editortype { Editing_, Painting_ , Functions_ }
    /// <summary>
    /// Master switch for Update's editing logic: while false, Update only sets the cursor lock from
    /// the player's menu flags. The continues of stages 1 and 2, the cancels of stages 1 and 2 and
    /// the finish step set it to false, and no code in this class sets it to true.
    /// </summary>
    public bool IN_EDITOR_;

    /// <summary>
    /// Clips passed to Process_CLICK_Audio. DROP plays when a part or stamp is placed and when the
    /// paint palette is set down. CLEAR plays when a carried part is thrown away with a right
    /// click, and OK plays on each continue. SELECT_ROOT plays when a base or part is picked, and
    /// DRUMS plays together with OK on the functions continue.
    /// </summary>
    public AudioClip _Button_DROP;
    public AudioClip _Button_CLEAR;
    public AudioClip _Button_OK;
    public AudioClip _Button_SELECT_ROOT;
    public AudioClip _Button_DRUMS;

    public GameObject ToySaved_INFO;
    /// <summary>
    /// Arrow prefab spawned above the carried part when 1, 2 or 3 is pressed, turned to show the
    /// chosen rotation axis; the spawned instance is not stored by this class.
    /// </summary>
    public GameObject Direction_Setter;

    /// <summary>
    /// Stage flags written by the transitions and not read in this class. CONTINUE_EDITOR(2) sets
    /// both true, and CONTINUE_EDITOR(3) and the finish step clear both.
    /// </summary>
    public bool Currently_Editing;
    public bool Currently_Painted;
    /// <summary>
    /// Visible marker for the mirror plane. Whenever symmetry is on during part editing, it is
    /// shown at _Edit_Construct__Pos with identity rotation, matching the plane x = anchor x that
    /// the mirroring math reflects across.
    /// </summary>
    public Transform Symmetry_Object;
    /// <summary>
    /// Starts on. It is flipped by the X key in two places of Update and by _SET_Editor_Buttons(3).
    /// Turning it off while a part is carried destroys that part's twin on the same frame.
    /// </summary>
    public bool Symmetry_OnOff = true;

    //End Edit Buttons
    public GameObject _Continue__1;
    /// <summary>
    /// Stage 1 cancel button, shown with its OK_In animation as soon as a base is chosen; the
    /// matching continue button only appears once the base has more than two direct children.
    /// </summary>
    public GameObject _Cancel__1;
    /// <summary>
    /// Confirmation panel for the stage 1 cancel, opened when CANCEL_1 is clicked;
    /// _CANCEL_EDITOR(0) clears Canceling but does not hide it.
    /// </summary>
    public GameObject _Cancel_1_Surement;
    /// <summary>
    /// Set when any stage's cancel confirmation opens. Only the stage 1 branch of Update checks it,
    /// skipping all part editing while it is true. Every _CANCEL_EDITOR index and every
    /// CONTINUE_EDITOR index clears it.
    /// </summary>
    bool Canceling;//cancel

    //Paint Buttons
    public GameObject _Continue__2;
    /// <summary>
    /// Stage 2 cancel button, hovered as CANCEL_2; the stage 2 continue button next to it is
    /// hovered as OK_2.
    /// </summary>
    public GameObject _Cancel__2;
    public GameObject _Cancel_2_Surement;

    /// <summary>
    /// Stage 3 counterparts of the continue and cancel buttons, hovered as OK_3 and CANCEL_3 in
    /// both the nothing-carried and the controller-carried branches.
    /// </summary>
    public GameObject _Continue__3;
    public GameObject _Cancel__3;
    public GameObject _Cancel_3_Surement;

    /// <summary>
    /// Final naming panel shown by Ending. Its child ToyName holds an InputField whose text becomes
    /// the save name; the text is cleared after each finish.
    /// </summary>
    public GameObject _LastAsk_Surement;

    /// <summary>
    /// Picks the resource folder and palette family used for bases and parts: _Air uses PLANE,
    /// _Land uses VEHICLE and _Sea uses SHIP, each with its matching ROOTS and Parts palettes.
    /// </summary>
    public _type _Type;
    public enum _type { _Air, _Land , _Sea };
    public _Editortype _EditorType; //Editor Types Editing example:Build, Paint or MakeAMachine(Functions)

    /// <summary>
    /// True while the user must pick a base. Update's stage 1 branch reads it to choose between the
    /// base-picking code and the part-editing code; continues and cancels set it back to true for
    /// the next session.
    /// </summary>
    public bool _Choosing_Root;
    /// <summary>
    /// The toy under construction. Its name, copied from the base prefab's name, selects the save
    /// category by prefix in _F_TOYMULTIPLAYER. Parts directly under it are told apart from other
    /// pieces by comparing parent names against it.
    /// </summary>
    public GameObject _MySelectedRoot;
    /// <summary>
    /// Whatever the mouse is carrying; null means nothing is held. Update decides what kind of
    /// carry it is by comparing this object's name with the stage anchors, the palettes, CBucket
    /// and the Controller prefix. In stage 1 anything else falls through to ordinary part handling.
    /// </summary>
    public GameObject _SELECTED_Object;

    /// <summary>
    /// Stage 1 anchor where the base is spawned. When a carried object has this anchor's name,
    /// Update treats the carry as moving the whole toy. The anchor's x position is also the mirror
    /// plane for symmetry.
    /// </summary>
    public Transform _Edit_Construct__Pos;

    /// <summary>
    /// Stage 2 anchor; CONTINUE_EDITOR(1) makes the base's first child the new toy root under it.
    /// </summary>
    public Transform _Edit_Paint__Pos;
    
    /// <summary>
    /// Stage 3 anchor. CONTINUE_EDITOR(2) parents the toy under it, CONTINUE_EDITOR(3) plays its
    /// Animation, and the finish step stops that animation and resets the anchor's rotation and
    /// scale.
    /// </summary>
    public Transform _Edit_Functions__Pos;

    /// <summary>
    /// Each family has a ROOTS palette, where base pieces are picked, and a Parts palette that can
    /// itself be carried. A hit on a collider named like the Parts palette lifts the whole palette
    /// so it can be moved across the Table.
    /// </summary>
    public GameObject _AirPackPalette_ROOTS;
    public GameObject _AirPackPalette_Parts;

    public GameObject _LandPackPalette_ROOTS;
    public GameObject _LandPackPalette_Parts;

    public GameObject _SeaPackPalette_ROOTS;
    public GameObject _SeaPackPalette_Parts;

    /// <summary>
    /// Paint palette; it is carried and dropped on the Table2 collider the same way the Parts
    /// palettes use Table.
    /// </summary>
    public GameObject _PaintPackPalette;

    /// <summary>
    /// Functions palette, looked up by child name. Place holds the controller preview. FUNCTION is
    /// the panel whose first child's second child is the speed InputField and whose second child is
    /// the remove prompt.
    /// </summary>
    public GameObject _FunctionsPackPalette;

    /// <summary>
    /// Player object reactivated by the exit paths. While IN_EDITOR_ is false, its
    /// Player_Controller flags Creations_Enabled and menu_enabled decide the cursor state.
    /// </summary>
    public GameObject MyPlayer;

    /// <summary>
    /// Stage 1 GUI, shown only while the ray hits something in Editing_ mode. The three rotation
    /// images mark the active axis in red, the symmetry image is red while symmetry is on, and the
    /// info Text reports whether the carried object can be placed.
    /// </summary>
    [HeaderAttribute("EDITOR GUI")]
    public GameObject _EDITOR_GUI;
    //Transforms for buttons 
    public UnityEngine.UI.Image _EDITOR_GUI__RotX;
    public UnityEngine.UI.Image _EDITOR_GUI__RotY;
    public UnityEngine.UI.Image _EDITOR_GUI__RotZ;
    public UnityEngine.UI.Image _EDITOR_GUI__Symmetry;
    public UnityEngine.UI.Text _EDITOR_GUI__SelectedObjINFO;

    /// <summary>
    /// Object under the mouse, tinted green by _COLOR_Object; _DECOLOR_Object sets it back to white
    /// before it is replaced or cleared. While a base is being picked, the parent name of this
    /// object, not of the current hit, names the prefab that is spawned.
    /// </summary>
    public GameObject hitGm;
    /// <summary>
    /// Latch for the stage 1 continue button. OK_In plays once when the base passes two direct
    /// children, and OK_Out plays once when the count drops back.
    /// </summary>
    public bool playOnce;

    //Editing
    int rotation_num; //The number of rotation system mode on or off

    /// <summary>
    /// Mirrored twin of the carried part while symmetry is on. Its x position is the carried part's
    /// x reflected across _Edit_Construct__Pos, and each of its rotation steps is the negation of
    /// the carried part's step.
    /// </summary>
    GameObject mySymmetryObject;
    /// <summary>
    /// Controller tile in the functions palette whose TXT child is currently shown as a hover
    /// label.
    /// </summary>
    GameObject SelectedController;
    //Painting
    public Color _PAINT_SelectedColor;
    /// <summary>
    /// Preview swatch whose colour and sprite are what the paint bucket applies;
    /// _PAINT_SelectedColor only feeds it.
    /// </summary>
    public UnityEngine.UI.Image _PAINT_ImgViewer;
    /// <summary>
    /// Container that holds the ScrollRect's content. Get_Textures builds one
    /// _PAINT_ContentInstance under it and fills that instance with _PAINT_ButtonInstance copies.
    /// </summary>
    public GameObject _PAINT_TextureContent;
    public GameObject _PAINT_ButtonInstance;
    public GameObject _PAINT_ContentInstance;
    /// <summary>
    /// Last texture passed to Select_Material; painting reads the preview sprite, not this field.
    /// </summary>
    public Texture2D Selected_Texture;
    /// <summary>
    /// Particle brush that follows the hit point in the swatch colour while a bucket is held; it is
    /// hidden at start and on a right click.
    /// </summary>
    public ParticleSystem BRUSH_;

    /// <summary>
    /// File dialog panel activated by Add_Texture.
    /// </summary>
    public GameObject DialogExplorer;

    /// <summary>
    /// Prefab spawned at the stage 3 anchor by Ending. The finish step removes an object named
    /// CONFECTS(Clone), the name Unity gives a clone of a prefab called CONFECTS.
    /// </summary>
    public GameObject Confetes;
    
    /// <summary>
    /// Hides every palette, button, confirmation panel, anchor, the GUI and the brush, so no editor
    /// object is visible before editing begins. The brush's emission is also switched off so it
    /// emits nothing until a bucket is held.
    /// </summary>
    void Start()
    {
        DialogExplorer.SetActive(false);
        _EDITOR_GUI.SetActive(false);
        _AirPackPalette_ROOTS.SetActive(false);
        _AirPackPalette_Parts.SetActive(false);
        _LandPackPalette_ROOTS.SetActive(false);
        _LandPackPalette_Parts.SetActive(false);
        _SeaPackPalette_ROOTS.SetActive(false);
        _SeaPackPalette_Parts.SetActive(false);
        _PaintPackPalette.SetActive(false);
        _FunctionsPackPalette.SetActive(false);
        

        BRUSH_.gameObject.SetActive(false);
        BRUSH_.enableEmission = false;

        _Continue__1.SetActive(false);
        _Cancel__1.SetActive(false);
        _Cancel_1_Surement.SetActive(false);
        _Continue__2.SetActive(false);
        _Cancel__2.SetActive(false);
        _Cancel_2_Surement.SetActive(false);
        _Continue__3.SetActive(false);
        _Cancel__3.SetActive(false);
        _Cancel_3_Surement.SetActive(false);
        Symmetry_Object.gameObject.SetActive(false);
        _Edit_Construct__Pos.gameObject.SetActive(false);
        _Edit_Paint__Pos.gameObject.SetActive(false);
        _Edit_Functions__Pos.gameObject.SetActive(false);
        _LastAsk_Surement.SetActive(false);

        // Reached through the editor camera script's myfixer field. It is disabled here and again
        // at the end of the continue 1 and 2, cancel 1 and 2 and finish paths.
        GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;
    }

    /// <summary>
    /// UI entry for the rotation and symmetry buttons. Index 0, 1 or 2 selects the X, Y or Z axis
    /// used by R plus scroll, painting that button red and the others white. Index 3 toggles
    /// symmetry and its button colour, and any other index does nothing. Keys 1 to 3 in Update make
    /// the same axis change and also spawn a Direction_Setter.
    /// </summary>
    public void _SET_Editor_Buttons(int Index)
    {
        if (Index == 0)
        {
            rotation_num = 0;
            _EDITOR_GUI__RotX.color = Color.red;
            _EDITOR_GUI__RotY.color = Color.white;
            _EDITOR_GUI__RotZ.color = Color.white;
        }
        if (Index == 1)
        {
            rotation_num = 1;
            _EDITOR_GUI__RotX.color = Color.white;
            _EDITOR_GUI__RotY.color = Color.red;
            _EDITOR_GUI__RotZ.color = Color.white;
        }
        if (Index == 2)
        {
            rotation_num = 2;
            _EDITOR_GUI__RotX.color = Color.white;
            _EDITOR_GUI__RotY.color = Color.white;
            _EDITOR_GUI__RotZ.color = Color.red;
        }
        if (Index == 3)
        {
            Symmetry_OnOff = !Symmetry_OnOff;
            if (Symmetry_OnOff)
            {
                _EDITOR_GUI__Symmetry.color = Color.red;
            }
            else
            {
                _EDITOR_GUI__Symmetry.color = Color.white;
            }
        }
    }
    //Finish your toy fo the GOLD!

    public void _F_TOYNOW()
    {
        // Finish entry point that runs the whole finish step.
        _F_TOYMULTIPLAYER();
    }

    /// <summary>
    /// Finish step: hides all stage objects, saves the toy under the name in ToyName, clears the
    /// toy and stage flags and hands control back to the player. _MySelectedRoot is dereferenced
    /// directly, so a toy must exist when this is called.
    /// </summary>
    public void _F_TOYMULTIPLAYER()
    {
        _AirPackPalette_ROOTS.SetActive(false);
        _AirPackPalette_Parts.SetActive(false);
        _LandPackPalette_ROOTS.SetActive(false);
        _LandPackPalette_Parts.SetActive(false);
        _SeaPackPalette_ROOTS.SetActive(false);
        _SeaPackPalette_Parts.SetActive(false);
        Symmetry_Object.gameObject.SetActive(false);
        _FunctionsPackPalette.SetActive(false);
        _Edit_Construct__Pos.gameObject.SetActive(false);
        _Edit_Paint__Pos.gameObject.SetActive(false);
        _Edit_Functions__Pos.gameObject.SetActive(false);
        _Continue__1.SetActive(false);
        _Cancel__1.SetActive(false);
        _Cancel_1_Surement.SetActive(false);
        _Continue__2.SetActive(false);
        _Cancel__2.SetActive(false);
        _Cancel_2_Surement.SetActive(false);
        _Continue__3.SetActive(false);
        _Cancel__3.SetActive(false);
        _Cancel_3_Surement.SetActive(false);
        
        _LastAsk_Surement.SetActive(false);
        // An empty name gets a random default. Random.Range with int arguments excludes the upper
        // bound, so the suffix runs from 0 to 9998, e.g. NewToy417. Defaults can repeat between
        // saves.
        if(string.IsNullOrEmpty(_LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text))
           _LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text = "NewToy" + UnityEngine.Random.Range(0, 9999);

        // Detaches the toy from _Edit_Functions__Pos, where the stage 2 continue parented it, so
        // the object handed to the save is a scene root.
        _MySelectedRoot.transform.parent = null;

        // Guard for the Substring calls below. Substring(0, 7) throws on names shorter than seven
        // characters, and this check requires more than seven. So a name like PLANE01 (seven
        // characters) is not saved at all, while PLANE_A1 is saved as PLANE. The three prefixes
        // start with different letters, so at most one save runs.
        if (_MySelectedRoot.name.Length > 7)
        {
            if (_MySelectedRoot.name.Substring(0, 5) == "PLANE")
            {
                // The category string passed to _SAVE_ is the matched prefix, and the name comes
                // from ToyName after any default was filled in above.
                GetComponent<Save_Load_System>()._SAVE_(_MySelectedRoot, "PLANE", _LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text);
            }

            if (_MySelectedRoot.name.Substring(0, 7) == "VEHICLE")
            {
                GetComponent<Save_Load_System>()._SAVE_(_MySelectedRoot, "VEHICLE", _LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text);
            }

            if (_MySelectedRoot.name.Substring(0, 4) == "SHIP")
            {
                GetComponent<Save_Load_System>()._SAVE_(_MySelectedRoot, "SHIP", _LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text);
            }
        }
            // The toy is forgotten whether or not a save ran; the GameObject itself stays in the
            // scene.
            _MySelectedRoot = null;
            _Choosing_Root = false;

        // GameObject.Find returns a single active match, so at most one confetti clone is removed
        // per finish.
        if (GameObject.Find("CONFECTS(Clone)") != null)
        {
            Destroy(GameObject.Find("CONFECTS(Clone)"));
        }
            

        // Resetting these flags returns the editor to idle: with IN_EDITOR_ false, Update skips
        // the raycast block entirely.
        _PaintPackPalette.SetActive(false);
        Canceling = false;
        Currently_Editing = false;
        Currently_Painted = false;
        IN_EDITOR_ = false;

        // Hands input back to the player: the editor camera script is turned off, the player and
        // its glove are activated and Player_Controller.ResetReq is called.
        GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;
        GetComponent<_EDITOR_Movement_Camera>().enabled = false;
        MyPlayer.SetActive(true);
        MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(true);
        MyPlayer.GetComponent<Player_Controller>().ResetReq();

        _SELECTED_Object = null;
        // Animation.Stop leaves the transform at whatever pose the clip last set, so rotation and
        // scale are reset explicitly for the next session.
        _Edit_Functions__Pos.GetComponent<Animation>().Stop();

        _Edit_Functions__Pos.rotation = Quaternion.identity;
        _Edit_Functions__Pos.localScale = Vector3.one;
        // Clearing the name makes the next finish fall back to a fresh random default.
        _LastAsk_Surement.transform.FindChild("ToyName").GetComponent<UnityEngine.UI.InputField>().text = string.Empty;
    }

    /// <summary>
    /// Cancel entry for the confirmation panels. Index 3 discards nothing and runs the stage 3
    /// continue. Indexes 2 and 1 turn the toy into a loose physics object left in the scene, and
    /// index 0 only clears the cancel state so editing resumes. Indexes 1 and 2 dereference
    /// _MySelectedRoot, so a toy must exist.
    /// </summary>
    public void _CANCEL_EDITOR(int Index)
    {
        if (Index == 3)//Functions Cancel
        {
            //Exit big cancel from Functions
            CONTINUE_EDITOR(3);
        }
        if (Index == 2)//Painting Cancel
        {

            _AirPackPalette_ROOTS.SetActive(false);
            _AirPackPalette_Parts.SetActive(false);
            _LandPackPalette_ROOTS.SetActive(false);
            _LandPackPalette_Parts.SetActive(false);
            _SeaPackPalette_ROOTS.SetActive(false);
            _SeaPackPalette_Parts.SetActive(false);
            _PaintPackPalette.SetActive(false);
            Symmetry_Object.gameObject.SetActive(false);
            Currently_Painted = false;
            _FunctionsPackPalette.SetActive(false);
            _Edit_Construct__Pos.gameObject.SetActive(false);
            _Edit_Paint__Pos.gameObject.SetActive(false);
            _Edit_Functions__Pos.gameObject.SetActive(false);
            _Continue__1.SetActive(false);
            _Cancel__1.SetActive(false);
            _Cancel_1_Surement.SetActive(false);
            _Continue__2.SetActive(false);
            _Cancel__2.SetActive(false);
            _Cancel_2_Surement.SetActive(false);
            // The stage 2 cancel hands control back to the player before dealing with the toy.
            GetComponent<_EDITOR_Movement_Camera>().enabled = false;
            MyPlayer.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().ResetReq();

            // In stage 2, _MySelectedRoot is already the body object that CONTINUE_EDITOR(1)
            // promoted, so it is recycled directly; the stage 1 branch below has to promote the
            // first child itself.
            GameObject _RecycledToy = _MySelectedRoot;

            // Untagging the toy, swapping its MeshCollider for a BoxCollider and adding a
            // Rigidbody turn it into one physics body. It also stops matching the Root and Obj
            // tags that the editing raycasts look for.
            _RecycledToy.tag = "Untagged";
            Destroy(_RecycledToy.transform.GetComponent<MeshCollider>());
            _RecycledToy.AddComponent<BoxCollider>();
            _RecycledToy.AddComponent<Rigidbody>();
            // The rename must come before the loop below, which finds the toy's descendants by
            // their root's name.
            _RecycledToy.name = "Recycled Toy :(";
            _RecycledToy.transform.parent = null;
          
            IN_EDITOR_ = false;

            // Scans every active GameObject for descendants of the recycled toy, matched by root
            // name, and strips their tag, Collider and Object_Identity. That leaves the root's
            // BoxCollider as the toy's only collider. An earlier recycled toy carries the same
            // name, so its parts match too.
            foreach (GameObject gm in FindObjectsOfType(typeof(GameObject)) as GameObject[])
            {
                if (gm.transform.root.name == _RecycledToy.name && gm.name != _RecycledToy.name)
                {
                    gm.tag = "Untagged";

                    if (gm.GetComponent<Collider>())
                    {
                        Destroy(gm.GetComponent<Collider>());
                    }

                    if (gm.GetComponent<Object_Identity>())
                    {
                        Destroy(gm.GetComponent<Object_Identity>());
                    }
                }
            }

            // The recycled toy is no longer tracked; it stays in the scene as a physics object.
            _MySelectedRoot = null;
            // Pushes the toy 1.3 units along its own negative right axis, away from the spot where
            // it was edited.
            _RecycledToy.transform.position += -_RecycledToy.transform.right * 1.3f;
            // Readies base picking for the next editing session.
            _Choosing_Root = true;

            Canceling = false;
            Currently_Editing = false;
            GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;
        }
        if (Index == 1)//Editing Cancel
        {
            _AirPackPalette_ROOTS.SetActive(false);
            _AirPackPalette_Parts.SetActive(false);
            _LandPackPalette_ROOTS.SetActive(false);
            _LandPackPalette_Parts.SetActive(false);
            _SeaPackPalette_ROOTS.SetActive(false);
            _SeaPackPalette_Parts.SetActive(false);
            Symmetry_Object.gameObject.SetActive(false);
            _FunctionsPackPalette.SetActive(false);
            Currently_Painted = false;
            _Edit_Construct__Pos.gameObject.SetActive(false);
            _Edit_Functions__Pos.gameObject.SetActive(false);
            _Continue__1.SetActive(false);
            _Cancel__1.SetActive(false);
            _Cancel_1_Surement.SetActive(false);
            _Continue__2.SetActive(false);
            _Cancel__2.SetActive(false);
            _Cancel_2_Surement.SetActive(false);
            GetComponent<_EDITOR_Movement_Camera>().enabled = false;
            MyPlayer.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().ResetReq();
            
            // In stage 1 the toy is still the spawned prefab, whose first child is the body. The
            // body is detached and becomes the new root, then the old wrapper is put under it, so
            // every attached part moves with the body. The order matters: the wrapper is detached
            // first, the body leaves it, and the wrapper is re-parented last.
            _MySelectedRoot.transform.parent = null;

            // GetChild(0) requires the spawned base to have at least one child; that first child
            // is the object that becomes the recycled root.
            GameObject _RecycledToy = _MySelectedRoot.transform.GetChild(0).gameObject;

            _RecycledToy.tag = "Untagged";
            Destroy(_RecycledToy.transform.GetComponent<MeshCollider>());
            _RecycledToy.AddComponent<BoxCollider>();
            _RecycledToy.AddComponent<Rigidbody>();
            _RecycledToy.name = "Recycled Toy :(";
            _RecycledToy.transform.parent = null;
            _MySelectedRoot.transform.parent = _RecycledToy.transform;
            IN_EDITOR_ = false;

            // Same descendant cleanup as in the stage 2 cancel, matched on the new root's name.
            foreach (GameObject gm in FindObjectsOfType(typeof(GameObject)) as GameObject[])
            {
                if (gm.transform.root.name == _RecycledToy.name && gm.name != _RecycledToy.name)
                {
                    gm.tag = "Untagged";

                    if (gm.GetComponent<Collider>())
                    {
                        Destroy(gm.GetComponent<Collider>());
                    }
                    if (gm.GetComponent<Object_Identity>())
                    {
                        Destroy(gm.GetComponent<Object_Identity>());
                    }
                }
            }

            _MySelectedRoot = null;
            // Same 1.3 unit push along the new root's negative right axis.
            _RecycledToy.transform.position += -_RecycledToy.transform.right * 1.3f;
            _Choosing_Root = true;

            Canceling = false;
            _PaintPackPalette.SetActive(false);
            Currently_Editing = false;
            GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;
        }
        // Only clears the flag so Update resumes part editing; the confirmation panel is left as
        // it is.
        if (Index == 0)//Cancel Select
        {
            Canceling = false;
        }
    }

    /// <summary>
    /// Finale after the stage 3 continue. Three seconds after start it spawns Confetes at the stage
    /// 3 anchor; one second later it opens the naming panel, then it waits one more frame and ends.
    /// Started at t = 0, the confetti appears at about t = 3 and the panel at about t = 4.
    /// </summary>
    IEnumerator Ending()
    {
        yield return new WaitForSeconds(3);
        Instantiate(Confetes, _Edit_Functions__Pos.position, Quaternion.identity);
        yield return new WaitForSeconds(1);

        _LastAsk_Surement.SetActive(true);
        
        yield return 0;
    }

    /// <summary>
    /// Moves the toy to the next stage: index 1 goes from building to painting, 2 from painting to
    /// functions and 3 from functions to the finale. Other indexes do nothing. Each block hides the
    /// previous stage's palettes, buttons and confirmation panels and plays OK.
    /// </summary>
    public void CONTINUE_EDITOR(int Index)
    {
        if (Index == 3)
        {
            //Functions
            Process_CLICK_Audio(_Button_DRUMS);
            // Each call creates its own Audier, so DRUMS and OK sound together.
            Process_CLICK_Audio(_Button_OK);

            _AirPackPalette_ROOTS.SetActive(false);
            _AirPackPalette_Parts.SetActive(false);
            _LandPackPalette_ROOTS.SetActive(false);
            _LandPackPalette_Parts.SetActive(false);
            _SeaPackPalette_ROOTS.SetActive(false);
            _SeaPackPalette_Parts.SetActive(false);
            Symmetry_Object.gameObject.SetActive(false);
            _FunctionsPackPalette.SetActive(false);

            // Clears the carry so that a controller preview held at the moment of continuing is
            // not left as the carried object; the preview itself is destroyed a few lines below.
            _SELECTED_Object = null;
            Currently_Painted = false;
            Currently_Editing = false;

            _Edit_Construct__Pos.gameObject.SetActive(false);
            _Edit_Paint__Pos.gameObject.SetActive(false);
            // The stage 3 anchor is shown and its Animation played. The editor camera's
            // _CenterObject is pointed at the anchor, and Ending is started to open the naming
            // panel about four seconds later.
            _Edit_Functions__Pos.gameObject.SetActive(true);
            _Edit_Functions__Pos.GetComponent<Animation>().Play();
            _Continue__1.SetActive(false);
            _Cancel__1.SetActive(false);
            _Cancel_1_Surement.SetActive(false);
            _Continue__2.SetActive(false);
            _Cancel__2.SetActive(false);
            _Cancel_2_Surement.SetActive(false);
            _Continue__3.SetActive(false);
            _Cancel__3.SetActive(false);
            _Cancel_3_Surement.SetActive(false);
            GetComponent<_EDITOR_Movement_Camera>()._CenterObject = _Edit_Functions__Pos;
            StartCoroutine(Ending());
            _PaintPackPalette.SetActive(false);
            Canceling = false;
            Currently_Editing = false;
            // Removes the controller preview placed in Place during stage 3, if there is one; only
            // the first child is destroyed. The _Functions_Engine component on the toy is left in
            // place.
            if (_FunctionsPackPalette.transform.FindChild("Place").childCount>0)
            {
               Destroy(_FunctionsPackPalette.transform.FindChild("Place").GetChild(0).gameObject);
            }
            _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(false);
        }

        if (Index == 2)
        {
            //Painting
            Process_CLICK_Audio(_Button_OK);

            _AirPackPalette_ROOTS.SetActive(false);
            _AirPackPalette_Parts.SetActive(false);
            _LandPackPalette_ROOTS.SetActive(false);
            _LandPackPalette_Parts.SetActive(false);
            _SeaPackPalette_ROOTS.SetActive(false);
            _SeaPackPalette_Parts.SetActive(false);
            Symmetry_Object.gameObject.SetActive(false);
            _FunctionsPackPalette.SetActive(false);
            // Both stage flags are set true when painting ends.
            Currently_Painted = true;
            Currently_Editing = true;

            _Edit_Construct__Pos.gameObject.SetActive(false);
            _Edit_Paint__Pos.gameObject.SetActive(false);
            _Edit_Functions__Pos.gameObject.SetActive(true);
            _Continue__1.SetActive(false);
            _Cancel__1.SetActive(false);
            _Cancel_1_Surement.SetActive(false);
            _Continue__2.SetActive(false);
            _Cancel__2.SetActive(false);
            _Cancel_2_Surement.SetActive(false);
           
            // As on the other exits, the editor camera script is disabled and the player
            // reactivated.
            GetComponent<_EDITOR_Movement_Camera>().enabled = false;
            MyPlayer.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().ResetReq();
            // Parents the toy under the stage 3 anchor. The world assignments are overridden by
            // the local ones that follow, so the toy ends at the anchor's origin with the anchor's
            // rotation. Rotate(-90, 0, 0) then turns it -90 degrees about its local X axis.
            _MySelectedRoot.transform.parent = _Edit_Functions__Pos;

            _MySelectedRoot.transform.position = Vector3.zero;

            _MySelectedRoot.transform.localPosition = Vector3.zero;

            _MySelectedRoot.transform.rotation = Quaternion.identity;

            _MySelectedRoot.transform.localRotation = Quaternion.identity;

            _MySelectedRoot.transform.Rotate(-90,0,0);

            // _Choosing_Root is only read in Update's stage 1 branch, so this readies base picking
            // for a later session and has no effect in stage 3.
            _Choosing_Root = true;
            _PaintPackPalette.SetActive(false);
            Canceling = false;
            Currently_Editing = true;

            // Leaves raycast editing. IN_EDITOR_ is not set back to true in this class, so editing
            // resumes only when it is set again from outside.
            IN_EDITOR_ = false;
            GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;

        }

        // Building to painting: the toy is rebuilt with the base body as its root under the stage
        // 2 anchor.
        if (Index == 1)
        {
            //Editing
            Process_CLICK_Audio(_Button_OK);

            _AirPackPalette_ROOTS.SetActive(false);
            _AirPackPalette_Parts.SetActive(false);
            _LandPackPalette_ROOTS.SetActive(false);
            _LandPackPalette_Parts.SetActive(false);
            _FunctionsPackPalette.SetActive(false);
            _SeaPackPalette_ROOTS.SetActive(false);
            _SeaPackPalette_Parts.SetActive(false);
            Symmetry_Object.gameObject.SetActive(false);

            Currently_Painted = false;
            _PaintPackPalette.SetActive(false);
            _Edit_Construct__Pos.gameObject.SetActive(false);
            _Edit_Paint__Pos.gameObject.SetActive(true);
            _Edit_Functions__Pos.gameObject.SetActive(false);
            _Continue__1.SetActive(false);
            _Cancel__1.SetActive(false);
            _Cancel_1_Surement.SetActive(false);

            GetComponent<_EDITOR_Movement_Camera>().enabled = false;
            MyPlayer.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(true);
            MyPlayer.GetComponent<Player_Controller>().ResetReq();
            _MySelectedRoot.transform.parent = _Edit_Paint__Pos;

            // Promotes the base's first child, the body, to be the toy root under the stage 2
            // anchor.
            GameObject _NewRoot = _MySelectedRoot.transform.GetChild(0).gameObject;

            _NewRoot.transform.parent = _Edit_Paint__Pos;

            // Moves every remaining child of the old wrapper onto the new root. The ToArray
            // snapshot is needed because setting a child's parent removes it from the Transform
            // being enumerated, which would otherwise skip children.
            foreach (Transform part in _MySelectedRoot.transform.Cast<Transform>().ToArray())
            {
                part.parent = _NewRoot.transform;
            }
            foreach (Transform part in _MySelectedRoot.transform)
            {
                part.parent = _NewRoot.transform;
            }
            foreach (Transform part in _MySelectedRoot.transform)
            {
                part.parent = _NewRoot.transform;
            }
            foreach (Transform part in _MySelectedRoot.transform)
            {
                part.parent = _NewRoot.transform;
            }
            foreach (Transform part in _MySelectedRoot.transform)
            {
                part.parent = _NewRoot.transform;
            }
            foreach (Transform part in _MySelectedRoot.transform)
            {
                part.parent = _NewRoot.transform;
            }

            // Destroy is deferred to the end of the frame, so the old wrapper's name can still be
            // read on the next line. The new root inherits that name, which keeps the PLANE,
            // VEHICLE or SHIP prefix used when saving.
            Destroy(_MySelectedRoot);
            _NewRoot.name = _MySelectedRoot.name;

            // Same placement as in the stage 3 continue: the local assignments win, leaving the
            // root at the anchor's origin and rotation, and it is then turned -90 degrees about
            // its local X axis.
            _NewRoot.transform.position = Vector3.zero;
            _NewRoot.transform.localPosition = Vector3.zero;
            _NewRoot.transform.rotation = Quaternion.identity;
            _NewRoot.transform.localRotation = Quaternion.identity;
            _NewRoot.transform.Rotate(-90, 0, 0);

            // From here on _MySelectedRoot refers to the promoted body, which is the object the
            // stage 2 cancel and the stage 2 continue operate on.
            _MySelectedRoot = _NewRoot;
            _Choosing_Root = true;

            Canceling = false;
            Currently_Editing = true;

            IN_EDITOR_ = false;

            GetComponent<_EDITOR_Movement_Camera>().myfixer.GetComponent<CharacterController>().enabled = false;
        }
    }

    /// <summary>
    /// Per-frame driver. While IN_EDITOR_ is set, it runs the branch for the current _EditorType
    /// whenever the mouse ray hits something and the pointer is not over UI. Several branches
    /// return early after a transition, because the objects they were about to touch have just been
    /// moved or destroyed.
    /// </summary>
    void Update()
    {
        if (IN_EDITOR_)
        {
            // The cursor is freed every frame while editing, undoing the lock that the
            // not-in-editor branch below applies.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            Ray _MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit;
           
            // The ray reaches at most 150 units. The UI check stops clicks on palette buttons and
            // panels from also acting on scene objects behind them. When the ray misses, nothing
            // in the block runs, so highlights, tints and button sizes keep their last values.
            if (Physics.Raycast(_MyRay, out _hit, 150) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                //GUI Stuff
                if (_EditorType == _Editortype.Editing_)
                {
                  // The stage 1 GUI is shown on any hit in this mode and hidden by the matching
                  // else further down while another mode is active.
                  _EDITOR_GUI.SetActive(true);

                   // Base-picking phase: no toy exists yet. Clicks on Root-tagged pieces spawn a
                   // base, and hovering highlights candidates.
                   if (_Choosing_Root)
                    {
                        // A click on a Root collider spawns a base for the current _Type when none
                        // exists. The prefab name comes from hitGm's parent, so the pick follows
                        // the highlighted piece. The hover code sets hitGm after this block, so
                        // the highlight it uses was set on an earlier frame.
                        if (_hit.collider.tag == "Root" && Input.GetMouseButtonDown(0))
                        {
                            // The click sound plays on any Root click here, even when a base
                            // already exists and nothing is spawned.
                            Process_CLICK_Audio(_Button_SELECT_ROOT);
                            //TOYs
                            if (_Type == _type._Air && _MySelectedRoot == null)
                            {
                                // Loads PLANE/ plus that parent name from Resources, spawns it at
                                // the construct anchor and names it after the prefab without the
                                // (Clone) suffix; that name later decides the save category by
                                // prefix.
                                GameObject gm = Instantiate(Resources.Load("PLANE/" + hitGm.transform.parent.name, typeof(GameObject)), _Edit_Construct__Pos.position, _Edit_Construct__Pos.rotation) as GameObject;

                                // Bases are shrunk to 0.2, the same scale later given to spawned
                                // parts. While the toy is carried, the scroll wheel can resize its
                                // root between 0.15 and 0.5.
                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                gm.name = hitGm.transform.parent.name;
                                gm.transform.parent = _Edit_Construct__Pos;

                                // The cancel button appears with its OK_In clip as soon as a base
                                // exists, and the ROOTS palette is swapped for the Parts palette
                                // of the same family.
                                _Cancel__1.SetActive(true);
                                _Cancel__1.GetComponent<Animation>().Play("OK_In");

                                _Choosing_Root = false;
                                _AirPackPalette_ROOTS.SetActive(false);
                                _AirPackPalette_Parts.SetActive(true);
                                _MySelectedRoot = gm;
                            }
                            
                            // Same spawn for land toys from the VEHICLE folder.
                            if (_Type == _type._Land && _MySelectedRoot == null)
                            {
                                GameObject gm = Instantiate(Resources.Load("VEHICLE/" + hitGm.transform.parent.name, typeof(GameObject)), _Edit_Construct__Pos.position, _Edit_Construct__Pos.rotation) as GameObject;


                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                gm.name = hitGm.transform.parent.name;
                                gm.transform.parent = _Edit_Construct__Pos;

                                _Cancel__1.SetActive(true);
                                _Cancel__1.GetComponent<Animation>().Play("OK_In");

                                _Choosing_Root = false;
                                _LandPackPalette_ROOTS.SetActive(false);
                                _LandPackPalette_Parts.SetActive(true);
                                _MySelectedRoot = gm;
                            }
                        
                            // Same spawn for sea toys from the SHIP folder.
                            if (_Type == _type._Sea && _MySelectedRoot == null)
                            {
                                GameObject gm = Instantiate(Resources.Load("SHIP/" + hitGm.transform.parent.name, typeof(GameObject)), _Edit_Construct__Pos.position, _Edit_Construct__Pos.rotation) as GameObject;

                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                gm.name = hitGm.transform.parent.name;
                                gm.transform.parent = _Edit_Construct__Pos;

                                _Cancel__1.SetActive(true);
                                _Cancel__1.GetComponent<Animation>().Play("OK_In");

                                _Choosing_Root = false;
                                _SeaPackPalette_ROOTS.SetActive(false);
                                _SeaPackPalette_Parts.SetActive(true);
                                _MySelectedRoot = gm;
                            }
                            // The construct anchor is activated on any click on a Root collider,
                            // even when a base already existed.
                            _Edit_Construct__Pos.gameObject.SetActive(true);
                        }

                        //Check if its a Root
                        if (_hit.collider.tag == "Root" || _hit.collider.tag == "Obj")
                        {
                            // Moves the green highlight to the hovered Root or Obj piece,
                            // whitening the previous one first when the names differ; anything
                            // else under the mouse clears the highlight.
                            if (hitGm != null && hitGm.name != _hit.transform.gameObject.name)
                                {
                                    _DECOLOR_Object();
                                    hitGm = _hit.transform.gameObject;
                                    _COLOR_Object();
                            }
                            else
                            {
                                hitGm = _hit.transform.gameObject;
                                _COLOR_Object();
                            }
                        }
                        else
                        {
                            if (hitGm != null)
                            {
                                _DECOLOR_Object();
                                hitGm = null;
                            }
                        }
                    }

                    else
                    {

                        //If Im editing a Toy...
                        //PlaneRoot Selected
                        if (Canceling == false && _MySelectedRoot != null)
                        {

                            // Counts direct children only. A base with two children shows no
                            // continue button; attaching one part directly under it makes three
                            // and brings the button in with OK_In. Parts attached under other
                            // parts do not raise the count.
                            if (_MySelectedRoot.transform.childCount > 2)
                            {
                                _Continue__1.SetActive(true);

                                if (!playOnce)
                                {
                                    _Continue__1.GetComponent<Animation>().enabled = true;
                                    _Continue__1.GetComponent<Animation>().Play("OK_In");
                                    playOnce = true;
                                }
                            }
                            else if (playOnce)
                            {
                                // OK_Out plays only while the latch is set, so the button is not
                                // animated out again every frame while the count stays low.
                                _Continue__1.GetComponent<Animation>().Play("OK_Out");
                                playOnce = false;
                            }

                            // Nothing carried: hover effects, buttons and pick-ups. The else
                            // branch further down moves whatever is carried.
                            if (_SELECTED_Object == null)
                            {

                                //OK Button Stuff
                                if (_hit.collider.name == "OK_1")
                                {
                                    // A hovered button grows toward 0.5 and an unhovered one
                                    // shrinks back toward 0.40736, closing 20 percent of the gap
                                    // per frame. From 0.40736, one hovered frame gives about
                                    // 0.4259, so the rate depends on frame rate.
                                    _Continue__1.transform.localScale = Vector3.Lerp(_Continue__1.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        // Returns at once because the continue restructures the
                                        // toy and destroys the old wrapper this frame.
                                        CONTINUE_EDITOR(1);
                                        return;
                                    }
                                }
                                else
                                {
                                    _Continue__1.transform.localScale = Vector3.Lerp(_Continue__1.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                                }

                                if (_hit.collider.name == "CANCEL_1")
                                {
                                    // CANCEL_1 grows and shrinks on hover the same way as OK_1.
                                    _Cancel__1.transform.localScale = Vector3.Lerp(_Cancel__1.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        // Opens the confirmation and sets Canceling, which
                                        // suspends this whole branch until _CANCEL_EDITOR clears
                                        // it.
                                        Canceling = true;
                                        _Cancel_1_Surement.SetActive(true);
                                    }
                                }
                                else
                                {
                                    _Cancel__1.transform.localScale = Vector3.Lerp(_Cancel__1.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                                }
                                // X toggles symmetry while nothing is carried, and the mirror
                                // marker is shown at the construct anchor whenever symmetry is on.
                                if (Input.GetKeyDown(KeyCode.X))
                                {
                                    Symmetry_OnOff = !Symmetry_OnOff;
                                }
                                if (Symmetry_OnOff)
                                {
                                    Symmetry_Object.gameObject.SetActive(true);
                                    Symmetry_Object.position = _Edit_Construct__Pos.position;
                                    Symmetry_Object.rotation = Quaternion.identity;
                                }
                                else
                                {
                                    Symmetry_Object.gameObject.SetActive(false);
                                }

                                //Check if its a Root
                                if (_hit.collider.tag == "Root" || _hit.collider.tag == "Obj")
                                {
                                    // Highlights only pieces whose parent is not named like the
                                    // toy root, so the base body and parts sitting directly under
                                    // the root stay unlit. Each of the three branches below ends
                                    // with hitGm on the hovered piece, tinted green.
                                    if (_hit.transform.parent.name != _MySelectedRoot.name)
                                    {

                                        if (hitGm != null && hitGm.name != _hit.transform.gameObject.name)
                                        {
                                            _DECOLOR_Object();
                                            hitGm = _hit.transform.gameObject;
                                            _COLOR_Object();
                                        }
                                        else if (hitGm != null)
                                        {
                                            _DECOLOR_Object();
                                            hitGm = _hit.transform.gameObject;
                                            _COLOR_Object();
                                        }
                                        else
                                        {
                                            hitGm = _hit.transform.gameObject;
                                            _COLOR_Object();
                                        }
                                    }
                                }
                                else
                                {
                                    // The mouse left every Root and Obj piece, so the highlight is
                                    // removed.
                                    if (hitGm != null)
                                    {
                                        _DECOLOR_Object();
                                        hitGm = null;
                                    }
                                }

                                //EDIT MODE

                                if (_hit.collider.tag == "Root" && _hit.collider.transform.parent.name != _MySelectedRoot.name)
                                {
                                    // Picks a part from a Root collider whose parent is not named
                                    // like the toy root. When Resources holds a prefab under the
                                    // parent's name, a fresh copy is spawned at the hit point.
                                    // Otherwise the existing object itself is lifted: a placed
                                    // part named with a count suffix, like Wing812, has no prefab
                                    // of that name.
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        Process_CLICK_Audio(_Button_SELECT_ROOT);
                                        if (_Type == _type._Air)
                                        {
                                            // Resources.Load without a type is used only to test
                                            // whether a prefab of that name exists; the spawn on
                                            // the next line loads it again as a GameObject.
                                            if (Resources.Load("PLANE/" + _hit.transform.parent.name) != null)
                                            {
                                                GameObject gm = Instantiate(Resources.Load("PLANE/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;
                                                // Copies are named after the prefab plus the count
                                                // of active GameObjects in the scene, e.g. Wing with
                                                // 812 objects gives Wing812. Because of that suffix,
                                                // picking the copy later lifts it instead of
                                                // spawning another. Two copies made at the same
                                                // count share a name.
                                                gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length; gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                _SELECTED_Object = gm;

                                            }
                                            else
                                            {
                                                // Lifting an existing part disables its first
                                                // child's collider, so the ray passes through the
                                                // part to the surface behind it. The part is also
                                                // unparented from the toy until it is dropped.
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }

                                        }
                                        if (_Type == _type._Land)
                                        {
                                            if (Resources.Load("VEHICLE/" + _hit.transform.parent.name) != null)
                                            {
                                                GameObject gm = Instantiate(Resources.Load("VEHICLE/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;

                                                gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;
                                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                _SELECTED_Object = gm;
                                            }
                                            else
                                            {
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }
                                        }


                                        if (_Type == _type._Sea)
                                        {
                                            if (Resources.Load("SHIP/" + _hit.transform.parent.name) != null)
                                            {

                                                // A sea part whose parent's Object_Identity marks
                                                // ImSail is cloned from the hit object itself rather
                                                // than loaded from Resources, so the copy keeps that
                                                // object's current state.
                                                if (!_hit.transform.parent.GetComponent<Object_Identity>().ImSail)
                                                {
                                                    GameObject gm = Instantiate(Resources.Load("SHIP/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;
                                                    gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;
                                                    gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                    _SELECTED_Object = gm;
                                                }
                                                else
                                                {
                                                    GameObject gm = Instantiate(_hit.transform.parent.gameObject, _hit.point, Quaternion.identity) as GameObject;

                                                    gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;

                                                    gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                    _SELECTED_Object = gm;
                                                }


                                            }
                                            else
                                            {
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }

                                        }
                                    }
                                }
                                else if (_hit.collider.tag == "Obj")
                                {
                                    // Same pick-up rules for Obj-tagged colliders but without the
                                    // check against the toy root, so Obj pieces directly under the
                                    // root can be lifted too.
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        Process_CLICK_Audio(_Button_SELECT_ROOT);
                                        if (_Type == _type._Air)
                                        {
                                            if (Resources.Load("PLANE/" + _hit.transform.parent.name) != null)
                                            {

                                                GameObject gm = Instantiate(Resources.Load("PLANE/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;


                                                gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;

                                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                _SELECTED_Object = gm;
                                            }
                                            else
                                            {
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }
                                        }
                                        if (_Type == _type._Land)
                                        {
                                            if (Resources.Load("VEHICLE/" + _hit.transform.parent.name) != null)
                                            {

                                                GameObject gm = Instantiate(Resources.Load("VEHICLE/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;


                                                gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;
                                                gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                _SELECTED_Object = gm;
                                            }
                                            else
                                            {
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }
                                        }
                                        if (_Type == _type._Sea)
                                        {
                                            if (Resources.Load("SHIP/" + _hit.transform.parent.name) != null)
                                            {

                                                // Same ImSail split as in the Root-tagged branch.
                                                if (!_hit.transform.parent.GetComponent<Object_Identity>().ImSail)
                                                {
                                                    GameObject gm = Instantiate(Resources.Load("SHIP/" + _hit.transform.parent.name, typeof(GameObject)), _hit.point, Quaternion.identity) as GameObject;
                                                    gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;
                                                    gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                    _SELECTED_Object = gm;
                                                }
                                                else
                                                {
                                                    //Possible Sail :D!
                                                    GameObject gm = Instantiate(_hit.transform.parent.gameObject, _hit.point, Quaternion.identity) as GameObject;

                                                    gm.name = _hit.transform.parent.name + FindObjectsOfType(typeof(GameObject)).Length;

                                                    gm.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                                                    _SELECTED_Object = gm;


                                                    // For a sail picked from an Obj collider, the first
                                                    // clone is cloned once more at the same position and
                                                    // then destroyed. _SELECTED_Object ends on the
                                                    // second copy, which takes the first copy's name
                                                    // without an extra (Clone) suffix.
                                                    GameObject gm2 = Instantiate(_SELECTED_Object, _SELECTED_Object.transform.position, Quaternion.identity) as GameObject;
                                                    gm2.name = _SELECTED_Object.transform.name;
                                                    gm2.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

                                                    Destroy(_SELECTED_Object);



                                                    _SELECTED_Object = gm2;
                                                }


                                            }
                                            else
                                            {
                                                _SELECTED_Object = _hit.transform.parent.gameObject;
                                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                                _SELECTED_Object.transform.parent = null;
                                            }
                                        }

                                    }
                                }

                                //Set new position to a already created Part
                                else if (_hit.collider.name == "POS")
                                {
                                    // Clicking a POS handle lifts its parent, the stage anchor
                                    // carrying the toy. The handle's collider is disabled so the
                                    // ray reaches the table beneath it while moving.
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                        _SELECTED_Object = _hit.transform.parent.gameObject;

                                    }
                                }
                                else if (_hit.collider.name == _AirPackPalette_Parts.transform.name)
                                {
                                    // A click on a Parts palette's own collider lifts the whole
                                    // palette to reposition it.
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                        _SELECTED_Object = _hit.transform.gameObject;

                                    }
                                }
                                else if (_hit.collider.name == _LandPackPalette_Parts.transform.name)
                                {
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                        _SELECTED_Object = _hit.transform.gameObject;

                                    }
                                }
                                else if (_hit.collider.name == _SeaPackPalette_Parts.transform.name)
                                {
                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                        _SELECTED_Object = _hit.transform.gameObject;

                                    }
                                }
                            }
                            else
                            {
                                //MOVING AND ROTATING & PARENTING...

                                if (hitGm != null)
                                {
                                    _DECOLOR_Object();
                                    hitGm = null;
                                }

                                // Moving the whole toy: it follows the Table surface 0.3 units
                                // above the hit point, tinted white over the table and red
                                // elsewhere. A click on the table drops it by re-enabling its
                                // first child's collider and clearing the carry.
                                if (_SELECTED_Object.name == _Edit_Construct__Pos.name)
                                {
                                    //Selected Toy
                                    if (_hit.collider.name == "Table")
                                    {
                                        // The status text tells the user whether the current spot
                                        // is valid, and it goes back to "..." once the carry ends.
                                        _EDITOR_GUI__SelectedObjINFO.text = "Stationer Selected";
                                        _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.3f;
                                        _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                                        _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.white;

                                        if (Input.GetMouseButtonDown(0))
                                        {
                                            _EDITOR_GUI__SelectedObjINFO.text = "...";
                                            _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                                            if (hitGm != null)
                                            {
                                                _DECOLOR_Object();
                                                hitGm = null;
                                            }
                                            _SELECTED_Object = null;
                                        }
                                    }
                                    else
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Cannot place here...";
                                        _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                                        _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                                    }

                                    //Size
                                    if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetAxis("Mouse ScrollWheel") < 0)
                                    {
                                        // Scrolling resizes the toy root uniformly, clamped to
                                        // 0.15 to 0.5. A scroll value of 0.1 adds 0.03, turning
                                        // 0.2 into 0.23, and repeated scrolling stops at 0.5.
                                        float size = _MySelectedRoot.transform.localScale.x;
                                        size += Input.GetAxis("Mouse ScrollWheel") * 0.3f;
                                        size = Mathf.Clamp(size, 0.15f, 0.5f);
                                        _MySelectedRoot.transform.localScale = new Vector3(size, size, size);
                                    }

                                }
                                else if (_SELECTED_Object.name == _AirPackPalette_Parts.name)
                                {
                                    if (_hit.collider.name == "Table")
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Pack Palette Selected";
                                        _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.02f;
                                        // While the palette is carried over the table, every
                                        // object whose root is named like the palette has its
                                        // collider disabled, so the ray reaches the table through
                                        // it. Dropping re-enables them. The root-name match
                                        // requires the palette to be a scene root.
                                        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                        {
                                            if (go.transform.root.name == _AirPackPalette_Parts.name)
                                            {
                                                if (go.GetComponent<Collider>())
                                                {
                                                    go.GetComponent<Collider>().enabled = false;
                                                }
                                            }
                                        }
                                        // Only the palette's own renderer is tinted white or red;
                                        // its children keep their colours.
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.white;

                                        if (Input.GetMouseButtonDown(0))
                                        {
                                            _EDITOR_GUI__SelectedObjINFO.text = "...";
                                            _SELECTED_Object.GetComponent<Collider>().enabled = true;
                                            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                            {
                                                if (go.transform.root.name == _AirPackPalette_Parts.name)
                                                {
                                                    if (go.GetComponent<Collider>())
                                                    {
                                                        go.GetComponent<Collider>().enabled = true;
                                                    }
                                                }
                                            }
                                            if (hitGm != null)
                                            {
                                                _DECOLOR_Object();
                                                hitGm = null;
                                            }
                                            _SELECTED_Object = null;
                                        }
                                    }
                                    else
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Cannot place here...";
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.red;
                                    }

                                }
                                else if (_SELECTED_Object.name == _LandPackPalette_Parts.name)
                                {
                                    // Same palette carry for the land Parts palette.
                                    if (_hit.collider.name == "Table")
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Pack Palette Selected";
                                        _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.02f;
                                        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                        {
                                            if (go.transform.root.name == _LandPackPalette_Parts.name)
                                            {
                                                if (go.GetComponent<Collider>())
                                                {
                                                    go.GetComponent<Collider>().enabled = false;
                                                }
                                            }
                                        }
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.white;

                                        if (Input.GetMouseButtonDown(0))
                                        {
                                            _EDITOR_GUI__SelectedObjINFO.text = "...";
                                            _SELECTED_Object.GetComponent<Collider>().enabled = true;
                                            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                            {
                                                if (go.transform.root.name == _LandPackPalette_Parts.name)
                                                {
                                                    if (go.GetComponent<Collider>())
                                                    {
                                                        go.GetComponent<Collider>().enabled = true;
                                                    }
                                                }
                                            }
                                            if (hitGm != null)
                                            {
                                                _DECOLOR_Object();
                                                hitGm = null;
                                            }
                                            _SELECTED_Object = null;
                                        }
                                    }
                                    else
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Cannot place here...";
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.red;
                                    }

                                }
                                else if (_SELECTED_Object.name == _SeaPackPalette_Parts.name)
                                {
                                    // Same palette carry for the sea Parts palette.
                                    if (_hit.collider.name == "Table")
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Pack Palette Selected";
                                        _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.02f;
                                        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                        {
                                            if (go.transform.root.name == _SeaPackPalette_Parts.name)
                                            {
                                                if (go.GetComponent<Collider>())
                                                {
                                                    go.GetComponent<Collider>().enabled = false;
                                                }
                                            }
                                        }
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.white;

                                        if (Input.GetMouseButtonDown(0))
                                        {
                                            _EDITOR_GUI__SelectedObjINFO.text = "...";
                                            _SELECTED_Object.GetComponent<Collider>().enabled = true;
                                            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                            {
                                                if (go.transform.root.name == _SeaPackPalette_Parts.name)
                                                {
                                                    if (go.GetComponent<Collider>())
                                                    {
                                                        go.GetComponent<Collider>().enabled = true;
                                                    }
                                                }
                                            }
                                            if (hitGm != null)
                                            {
                                                _DECOLOR_Object();
                                                hitGm = null;
                                            }
                                            _SELECTED_Object = null;
                                        }
                                    }
                                    else
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Cannot place here...";
                                        _SELECTED_Object.GetComponent<Renderer>().material.color = Color.red;
                                    }

                                }
                                else
                                {
                                    // A right click discards the carried part and its twin. A part
                                    // that was lifted off the toy is destroyed as well, not put
                                    // back.
                                    if (Input.GetMouseButtonDown(1))
                                    {
                                        Process_CLICK_Audio(_Button_CLEAR);
                                        _EDITOR_GUI__SelectedObjINFO.text = "...";
                                        if (Symmetry_OnOff && mySymmetryObject != null)
                                        {
                                            Destroy(mySymmetryObject);
                                            mySymmetryObject = null;
                                        }
                                        Destroy(_SELECTED_Object);
                                        _SELECTED_Object = null;

                                        return;
                                    }

                                    // Placement is allowed only over Root-tagged colliders that do
                                    // not belong to a Parts palette; anything else falls through
                                    // to the free-drag code at the end.
                                    if (_hit.collider.tag == "Root" && _hit.collider.transform.root.name != _AirPackPalette_Parts.name && _hit.collider.transform.root.name != _LandPackPalette_Parts.name && _hit.collider.transform.root.name != _SeaPackPalette_Parts.name)
                                    {
                                        _EDITOR_GUI__SelectedObjINFO.text = "Part Selected";

                                        // Holding LeftControl pins the part's x to the toy root's
                                        // x, keeping it on the centre line: with the root at x 5
                                        // and a hit at (5.3, 1, 2), the part goes to (5, 1, 2).
                                        // Otherwise it sits 0.003 units above the hit point.
                                        if (Input.GetKey(KeyCode.LeftControl))
                                        {
                                            _SELECTED_Object.transform.position = new Vector3(_MySelectedRoot.transform.position.x, _hit.point.y, _hit.point.z);
                                        }
                                        else
                                        {
                                            _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.003f;
                                        }


                                        // When the first child has children, those grandchildren
                                        // are tinted; otherwise the first child itself is. White
                                        // means the spot is valid, and the same split with red is
                                        // used when it is not.
                                        if (_SELECTED_Object.transform.GetChild(0).childCount > 0)
                                        {
                                            foreach (Transform tr in _SELECTED_Object.transform.GetChild(0))
                                            {
                                                if (tr.GetComponent<Renderer>())
                                                {
                                                    tr.GetComponent<Renderer>().material.color = Color.white;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                                        }


                                        // Re-disabled every frame so the carried part does not
                                        // block the ray that positions it.
                                        _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = false;

                                        //PLACEMENT
                                        if (Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0))
                                        {
                                            // With LeftShift held, a left click stamps a copy
                                            // while the original stays carried. Both sides of the
                                            // condition require LeftShift and a left click, so
                                            // LeftControl matters only through the x pin.
                                            Process_CLICK_Audio(_Button_DROP);
                                            // With a live twin, the stamp is made in pairs: gm at
                                            // the hit point and gm2 at the twin's position and
                                            // rotation. The two are linked to each other through
                                            // My_Symmetry_Object, and the twin's name ends in
                                            // _Symmetry.
                                            if (Symmetry_OnOff && mySymmetryObject != null)
                                            {
                                                GameObject gm = Instantiate(_SELECTED_Object, _hit.point, _SELECTED_Object.transform.rotation) as GameObject;

                                                // The stamp's tint is reset to white; when its first
                                                // child has no Renderer, each of that child's own
                                                // children is reset instead.
                                                if (gm.transform.GetChild(0).GetComponent<Renderer>())
                                                {
                                                    gm.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                                                }
                                                else
                                                {
                                                    foreach (Transform tr in gm.transform.GetChild(0))
                                                    {
                                                        if (tr.GetComponent<Renderer>())
                                                        {
                                                            tr.GetComponent<Renderer>().material.color = Color.white;
                                                        }
                                                    }
                                                }

                                                //Symmetry Object
                                                GameObject gm2 = Instantiate(gm, mySymmetryObject.transform.position, mySymmetryObject.transform.rotation) as GameObject;
                                                if (!mySymmetryObject.GetComponent<Object_Identity>().ImSail)
                                                {
                                                    // A non-sail twin is mirrored by negating its root x
                                                    // scale, e.g. (0.2, 0.2, 0.2) becomes (-0.2, 0.2,
                                                    // 0.2).
                                                    gm2.transform.localScale = new Vector3(gm.transform.localScale.x * -1, gm.transform.localScale.y, gm.transform.localScale.z);
                                                }
                                                else if (mySymmetryObject.GetComponent<Object_Identity>().ImSail)
                                                {
                                                    gm2.transform.GetChild(0).localScale = new Vector3(gm2.transform.GetChild(0).localScale.x, gm2.transform.GetChild(0).localScale.y, gm2.transform.GetChild(0).localScale.z);
                                                    gm2.transform.localScale = new Vector3(gm.transform.localScale.x, gm.transform.localScale.y, gm.transform.localScale.z);
                                                }


                                                // Stamped copies get their colliders back at once so
                                                // they can be hovered and lifted later.
                                                gm.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                                                gm2.transform.GetChild(0).GetComponent<Collider>().enabled = true;

                                                gm.GetComponent<Object_Identity>().My_Symmetry_Object = gm2;
                                                gm2.GetComponent<Object_Identity>().My_Symmetry_Object = gm;

                                                gm.name = _SELECTED_Object.name;
                                                gm2.name = _SELECTED_Object.name + "_Symmetry";

                                                // Both stamped copies attach to the hit object's
                                                // parent. A stamped twin therefore sits beside the
                                                // original rather than on the mirrored parent, where
                                                // a plain drop would put it.
                                                gm.transform.parent = _hit.transform.parent;
                                                gm2.transform.parent = gm.transform.parent;
                                            }
                                            else
                                            {
                                                GameObject gm = Instantiate(_SELECTED_Object, _hit.point, _SELECTED_Object.transform.rotation) as GameObject;

                                                // Instantiate used the raw hit point, so the x pin
                                                // is applied again to the stamp.
                                                if (Input.GetKey(KeyCode.LeftControl))
                                                {
                                                    gm.transform.position = new Vector3(_MySelectedRoot.transform.position.x, _hit.point.y, _hit.point.z);
                                                }
                                                // The stamp gets its collider back, while the
                                                // carried original keeps its own disabled.
                                                gm.transform.GetChild(0).GetComponent<Collider>().enabled = true;


                                                gm.name = _SELECTED_Object.name;
                                                gm.transform.parent = _hit.transform.parent;
                                            }
                                        }
                                        else if (Input.GetMouseButtonDown(0))
                                        {
                                            // A plain left click drops the carried part itself:
                                            // its collider is restored and it joins the hit
                                            // object's parent, after which nothing is carried.
                                            Process_CLICK_Audio(_Button_DROP);
                                            _EDITOR_GUI__SelectedObjINFO.text = "...";
                                            _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                                            _SELECTED_Object.transform.parent = _hit.transform.parent;

                                            // The twin joins the mirror of that parent when the
                                            // parent has an Object_Identity with a recorded twin;
                                            // otherwise it joins the same parent. A twin that was
                                            // unparented while being mirrored is re-attached here.
                                            if (mySymmetryObject != null)
                                            {
                                                if (_hit.transform.parent.GetComponent<Object_Identity>())
                                                {
                                                    if (_hit.transform.parent.GetComponent<Object_Identity>().My_Symmetry_Object != null)
                                                    {
                                                        mySymmetryObject.transform.parent = _hit.transform.parent.GetComponent<Object_Identity>().My_Symmetry_Object.transform;
                                                    }
                                                    else
                                                    {
                                                        mySymmetryObject.transform.parent = _hit.transform.parent;
                                                    }

                                                }
                                                else
                                                {
                                                    mySymmetryObject.transform.parent = _hit.transform.parent;
                                                }

                                                mySymmetryObject.transform.GetChild(0).GetComponent<Collider>().enabled = true;

                                            }

                                            // Clearing both and returning ends the carry and skips
                                            // the rotation, resize and symmetry code for this
                                            // frame, which would otherwise work on a null
                                            // selection.
                                            mySymmetryObject = null;
                                            _SELECTED_Object = null;

                                            return;
                                        }

                                        //ROTATE BY AXIS!p
                                        if (rotation_num == 0)
                                        {
                                            // R plus scroll rotates 45 degrees about the axis in
                                            // rotation_num on every frame the wheel value is
                                            // non-zero. The twin turns the opposite way so the
                                            // pair stays mirrored: +45 about X on the part is -45
                                            // on the twin.
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") > 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(45, 0, 0);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(-45, 0, 0);
                                                }
                                            }
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") < 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(-45, 0, 0);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(45, 0, 0);
                                                }
                                            }
                                        }
                                        if (rotation_num == 1)
                                        {
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") > 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(0, 45, 0);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(0, -45, 0);
                                                }
                                            }
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") < 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(0, -45, 0);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(0, 45, 0);
                                                }

                                            }
                                        }
                                        if (rotation_num == 2)
                                        {
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") > 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(0, 0, 45);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(0, 0, -45);
                                                }
                                            }
                                            if (Input.GetKey(KeyCode.R) && Input.GetAxis("Mouse ScrollWheel") < 0)
                                            {
                                                _SELECTED_Object.transform.Rotate(0, 0, -45);
                                                if (mySymmetryObject != null)
                                                {
                                                    mySymmetryObject.transform.Rotate(0, 0, 45);
                                                }
                                            }
                                        }

                                        //Direction Arrows!
                                        if (Input.GetKeyDown(KeyCode.Alpha1))
                                        {
                                            // Keys 1, 2 and 3 select the X, Y or Z axis, update
                                            // the GUI as _SET_Editor_Buttons does and drop a
                                            // Direction_Setter above the part. For the second axis
                                            // the arrow is turned 90 degrees about Y, for the
                                            // third 90 degrees about X; the third spawns 0.3 above
                                            // instead of 0.2.
                                            GameObject gm = Instantiate(Direction_Setter, _SELECTED_Object.transform.position + Vector3.up * 0.2f, Quaternion.identity) as GameObject;
                                            rotation_num = 0;
                                            _EDITOR_GUI__RotX.color = Color.red;
                                            _EDITOR_GUI__RotY.color = Color.white;
                                            _EDITOR_GUI__RotZ.color = Color.white;
                                        }
                                        if (Input.GetKeyDown(KeyCode.Alpha2))
                                        {
                                            GameObject gm = Instantiate(Direction_Setter, _SELECTED_Object.transform.position + Vector3.up * 0.2f, Quaternion.identity) as GameObject;
                                            gm.transform.Rotate(0, 90, 0);
                                            rotation_num = 1;
                                            _EDITOR_GUI__RotX.color = Color.white;
                                            _EDITOR_GUI__RotY.color = Color.red;
                                            _EDITOR_GUI__RotZ.color = Color.white;
                                        }
                                        if (Input.GetKeyDown(KeyCode.Alpha3))
                                        {
                                            GameObject gm = Instantiate(Direction_Setter, _SELECTED_Object.transform.position + Vector3.up * 0.3f, Quaternion.identity) as GameObject;
                                            gm.transform.Rotate(90, 0, 0);
                                            rotation_num = 2;
                                            _EDITOR_GUI__RotX.color = Color.white;
                                            _EDITOR_GUI__RotY.color = Color.white;
                                            _EDITOR_GUI__RotZ.color = Color.red;
                                        }

                                        //Rotation Size
                                        if (!Input.GetKey(KeyCode.R))
                                        {
                                            // Scrolling without R resizes the carried part with
                                            // the same 0.15 to 0.5 clamp as the toy; 0.2 plus a
                                            // scroll of -0.1 gives 0.17.
                                            if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetAxis("Mouse ScrollWheel") < 0)
                                            {
                                                float size = _SELECTED_Object.transform.localScale.x;
                                                size += Input.GetAxis("Mouse ScrollWheel") * 0.3f;
                                                size = Mathf.Clamp(size, 0.15f, 0.5f);
                                                _SELECTED_Object.transform.localScale = new Vector3(size, size, size);
                                            }
                                        }
                                       
                                        //SYMMETRY

                                        if (Input.GetKeyDown(KeyCode.X))
                                        {
                                            // X toggles symmetry. When no twin exists yet, the
                                            // part's rotation is reset to identity, the same
                                            // rotation a newly created twin receives below.
                                            Symmetry_OnOff = !Symmetry_OnOff;
                                            if (mySymmetryObject == null)
                                            {
                                                _SELECTED_Object.transform.rotation = Quaternion.identity;
                                            }

                                            // The symmetry button turns red while symmetry is on
                                            // and white while it is off.
                                            if (Symmetry_OnOff)
                                            {
                                                _EDITOR_GUI__Symmetry.color = Color.red;
                                            }
                                            else
                                            {
                                                _EDITOR_GUI__Symmetry.color = Color.white;
                                            }
                                        }
                                        if (Symmetry_OnOff)
                                        {
                                            // The mirror marker is kept at the construct anchor
                                            // with identity rotation on every frame that symmetry
                                            // is on.
                                            Symmetry_Object.gameObject.SetActive(true);
                                            Symmetry_Object.position = _Edit_Construct__Pos.position;
                                            Symmetry_Object.rotation = Quaternion.identity;

                                            // Mirror x about the anchor is twice the anchor's x
                                            // minus the part's x, since Vector3.zero.x adds
                                            // nothing. With the anchor at x 5 and the part at 5.4,
                                            // the twin goes to 4.6.
                                            float _symmX = _Edit_Construct__Pos.position.x - _SELECTED_Object.transform.position.x + (_Edit_Construct__Pos.position.x - Vector3.zero.x);

                                            // Without a twin, one already recorded on the part's
                                            // Object_Identity is reused and linked back. Otherwise
                                            // a clone named with _Sym is created at the hit point
                                            // and linked both ways. A new sail twin has its first
                                            // child's x scale negated.
                                            if (mySymmetryObject == null)
                                            {
                                                if (_SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object != null)
                                                {
                                                    mySymmetryObject = _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object;
                                                    _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object.GetComponent<Object_Identity>().My_Symmetry_Object = _SELECTED_Object;
                                                }
                                                else if (mySymmetryObject == null)
                                                {
                                                    GameObject gm = Instantiate(_SELECTED_Object, _hit.point, Quaternion.identity) as GameObject;
                                                    gm.name = _SELECTED_Object.name + "_Sym";
                                                    mySymmetryObject = gm;
                                                    if (mySymmetryObject.GetComponent<Object_Identity>().ImSail)
                                                    {
                                                        gm.transform.GetChild(0).localScale = new Vector3(gm.transform.GetChild(0).localScale.x * -1, gm.transform.GetChild(0).localScale.y, gm.transform.GetChild(0).localScale.z);
                                                    }
                                                    _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object = mySymmetryObject;
                                                    _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object.GetComponent<Object_Identity>().My_Symmetry_Object = _SELECTED_Object;
                                                }
                                                else
                                                {
                                                    GameObject gm = Instantiate(_SELECTED_Object, _hit.point, Quaternion.identity) as GameObject;
                                                    gm.name = _SELECTED_Object.name + "_Sym";
                                                    mySymmetryObject = gm;
                                                    if (mySymmetryObject.GetComponent<Object_Identity>().ImSail)
                                                    {
                                                        gm.transform.GetChild(0).localScale = new Vector3(gm.transform.GetChild(0).localScale.x * -1, gm.transform.GetChild(0).localScale.y, gm.transform.GetChild(0).localScale.z);
                                                    }
                                                    _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object = mySymmetryObject;
                                                    _SELECTED_Object.GetComponent<Object_Identity>().My_Symmetry_Object.GetComponent<Object_Identity>().My_Symmetry_Object = _SELECTED_Object;
                                                }
                                            }
                                            else
                                            {
                                                // An existing twin is unparented each frame and
                                                // moved to the mirrored x at the part's y and z. Its
                                                // root scale is the part's world scale with x
                                                // negated, which matches local scale because the
                                                // twin has no parent. A carried part at scale 0.23
                                                // gives a twin scaled (-0.23, 0.23, 0.23).
                                                mySymmetryObject.transform.parent = null;

                                                mySymmetryObject.transform.position = new Vector3(_symmX, _SELECTED_Object.transform.position.y, _SELECTED_Object.transform.position.z);
                                                if (!mySymmetryObject.GetComponent<Object_Identity>().ImSail)
                                                {
                                                    mySymmetryObject.transform.localScale = new Vector3(_SELECTED_Object.transform.lossyScale.x * -1, _SELECTED_Object.transform.lossyScale.y, _SELECTED_Object.transform.lossyScale.z);
                                                    mySymmetryObject.transform.GetChild(0).localScale = new Vector3(_SELECTED_Object.transform.GetChild(0).localScale.x, _SELECTED_Object.transform.GetChild(0).localScale.y, _SELECTED_Object.transform.GetChild(0).localScale.z);
                                                }
                                                else
                                                {
                                                    mySymmetryObject.transform.localScale = new Vector3(_SELECTED_Object.transform.lossyScale.x * -1, _SELECTED_Object.transform.lossyScale.y, _SELECTED_Object.transform.lossyScale.z);
                                                    mySymmetryObject.transform.GetChild(0).localScale = new Vector3(_SELECTED_Object.transform.GetChild(0).localScale.x * -1, _SELECTED_Object.transform.GetChild(0).localScale.y, _SELECTED_Object.transform.GetChild(0).localScale.z);
                                                }
                                            }
                                        }
                                        else
                                        {

                                            // With symmetry off, the marker hides and any twin is
                                            // destroyed.
                                            Symmetry_Object.gameObject.SetActive(false);
                                            if (mySymmetryObject != null)
                                            {

                                                Destroy(mySymmetryObject);
                                                mySymmetryObject = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //CANT PLACE!p

                                        _EDITOR_GUI__SelectedObjINFO.text = "Cannot place here...";

                                        // Over anything that is not a valid Root surface, the part
                                        // turns red and follows raw mouse motion instead of the
                                        // ray, so it can be pulled free of the toy.
                                        if (_SELECTED_Object.transform.GetChild(0).childCount > 0)
                                        {
                                            foreach (Transform tr in _SELECTED_Object.transform.GetChild(0))
                                            {
                                                if (tr.GetComponent<Renderer>())
                                                {
                                                    tr.GetComponent<Renderer>().material.color = Color.red;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                                        }
                                        // The mouse delta is scaled by 0.05 and turned into world
                                        // space with the camera's axes; a Mouse X of 2 moves the
                                        // part 0.1 units along the camera's right.
                                        Vector3 d_mlook = new Vector3(Input.GetAxis("Mouse X") * 0.05f, Input.GetAxis("Mouse Y") * 0.05f, 0);
                                        d_mlook = Camera.main.transform.TransformDirection(d_mlook);

                                        //Setting it free!p
                                        _SELECTED_Object.transform.position += d_mlook;
                                        // The twin keeps tracking the mirrored x during the free
                                        // drag.
                                        if (Symmetry_OnOff)
                                        {
                                            Symmetry_Object.position = _Edit_Construct__Pos.position;
                                            Symmetry_Object.rotation = Quaternion.identity;

                                            float _symmX = _Edit_Construct__Pos.position.x - _SELECTED_Object.transform.position.x + (_Edit_Construct__Pos.position.x - Vector3.zero.x);

                                            if (mySymmetryObject != null)
                                            {
                                                mySymmetryObject.transform.position = new Vector3(_symmX, _SELECTED_Object.transform.position.y, _SELECTED_Object.transform.position.z);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                else
                {
                    // In any mode other than Editing_, the stage 1 GUI is hidden on frames where
                    // the ray hits.
                    _EDITOR_GUI.SetActive(false);
                }

                //TOY Paint Time!
                //PLACEMENT OF PART, Color & Texture from Textures Folder.
                if (_EditorType == _Editortype.Painting_)
                {
                    // Stage 2 with nothing carried: the OK_2 and CANCEL_2 buttons, the POS handle,
                    // the paint palette and the CBucket colour sources. This branch does not
                    // consult Canceling.
                    if (_SELECTED_Object == null)
                    {
                        //OK Button Stuff
                        if (_hit.collider.name == "OK_2")
                        {
                            // Stage 2 buttons use the same hover grow and shrink as stage 1.
                            _Continue__2.transform.localScale = Vector3.Lerp(_Continue__2.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                            if (Input.GetMouseButtonDown(0))
                            {
                                // Returns because the toy has just been moved to the stage 3
                                // anchor.
                                CONTINUE_EDITOR(2);
                                return;
                            }
                        }
                        else
                        {
                            _Continue__2.transform.localScale = Vector3.Lerp(_Continue__2.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                        }

                        if (_hit.collider.name == "CANCEL_2")
                        {
                            _Cancel__2.transform.localScale = Vector3.Lerp(_Cancel__2.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                            if (Input.GetMouseButtonDown(0))
                            {
                                Canceling = true;
                                _Cancel_2_Surement.SetActive(true);
                            }
                        }
                        else
                        {
                            _Cancel__2.transform.localScale = Vector3.Lerp(_Cancel__2.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                        }

                        //Edit of Position!
                        if (_hit.collider.name == "POS")
                        {
                            // POS lifts the stage 2 anchor with the toy, as in stage 1.
                            if (Input.GetMouseButtonDown(0))
                            {
                                _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                _SELECTED_Object = _hit.transform.parent.gameObject;

                            }
                        }
                        else if (_hit.collider.name == _PaintPackPalette.transform.name)
                        {
                            // A click on the paint palette's own collider lifts the palette.
                            if (Input.GetMouseButtonDown(0))
                            {
                                _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                _SELECTED_Object = _hit.transform.gameObject;

                            }
                        }
                        else if (_hit.collider.name == "CBucket")
                        {
                            // Clicking a bucket arms it: the bucket becomes the carried object and
                            // its material colour goes to the preview swatch, keeping any sprite
                            // already chosen.
                            if (Input.GetMouseButtonDown(0))
                            {
                                _SELECTED_Object = _hit.transform.gameObject;
                                _PAINT_SelectedColor = _hit.transform.gameObject.GetComponent<Renderer>().material.color;
                                _PAINT_ImgViewer.color = _PAINT_SelectedColor;

                            }
                        }

                    }
                    else if (_SELECTED_Object.name == _Edit_Paint__Pos.name)
                    {
                        //Selected Toy
                        if (_hit.collider.name == "Table2")
                        {
                            // The toy carry in stage 2 follows Table2 instead of Table; otherwise
                            // it matches the stage 1 carry, without resizing or status text.
                            _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.3f;
                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                            _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.white;

                            // Dropping on Table2 re-enables the first child's collider and clears
                            // any highlight.
                            if (Input.GetMouseButtonDown(0))
                            {
                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                                if (hitGm != null)
                                {
                                    _DECOLOR_Object();
                                    hitGm = null;
                                }
                                _SELECTED_Object = null;
                            }
                        }
                        else
                        {
                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                            _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                        }
                    }
                    else if (_SELECTED_Object.name == _PaintPackPalette.name)
                    {
                        if (_hit.collider.name == "Table2")
                        {
                            // Paint palette carry on Table2: the palette's colliders are disabled
                            // while it moves and re-enabled, with a drop sound, on the click that
                            // sets it down.
                            _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.02f;
                            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                            {
                                if (go.transform.root.name == _PaintPackPalette.name)
                                {
                                    if (go.GetComponent<Collider>())
                                    {
                                        go.GetComponent<Collider>().enabled = false;
                                    }
                                }
                            }
                            _SELECTED_Object.GetComponent<Renderer>().material.color = Color.white;

                            if (Input.GetMouseButtonDown(0))
                            {
                                Process_CLICK_Audio(_Button_DROP);
                                _SELECTED_Object.GetComponent<Collider>().enabled = true;
                                foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                {
                                    if (go.transform.root.name == _PaintPackPalette.name)
                                    {
                                        if (go.GetComponent<Collider>())
                                        {
                                            go.GetComponent<Collider>().enabled = true;
                                        }
                                    }
                                }
                                if (hitGm != null)
                                {
                                    _DECOLOR_Object();
                                    hitGm = null;
                                }
                                _SELECTED_Object = null;
                            }
                        }
                        else
                        {
                            _SELECTED_Object.GetComponent<Renderer>().material.color = Color.red;
                        }
                    }
                    else if (_SELECTED_Object.name == "CBucket")
                    {
                        // Painting with an armed bucket. A click on a Root or Obj piece applies
                        // the swatch colour and texture, and a click on another bucket switches
                        // colour. A click on a collider named like the stage 2 anchor switches to
                        // carrying the toy and resets the swatch.
                        if (Input.GetMouseButtonDown(0))
                        {
                            if (_hit.collider.tag == "Root" || _hit.collider.tag == "Obj")
                            {
                                // For a piece with children, each child with a Renderer is
                                // painted, and for each child without one the hit object's own
                                // Renderer is painted instead. A piece with no children is painted
                                // directly. A null sprite clears the main texture, so No Texture
                                // removes earlier textures.
                                if (_hit.transform.childCount > 0)
                                {
                                    foreach (Transform tr in _hit.transform)
                                    {
                                        if (tr.GetComponent<Renderer>())
                                        {
                                            tr.GetComponent<Renderer>().material.color = _PAINT_ImgViewer.color;
                                            if (_PAINT_ImgViewer.sprite == null)
                                            {
                                                tr.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            else
                                            {
                                                tr.GetComponent<Renderer>().material.mainTexture = _PAINT_ImgViewer.sprite.texture;
                                            }
                                        }
                                        else if (_hit.transform.gameObject.GetComponent<Renderer>())
                                        {
                                            _hit.transform.gameObject.GetComponent<Renderer>().material.color = _PAINT_ImgViewer.color;
                                            if (_PAINT_ImgViewer.sprite == null)
                                            {
                                                _hit.transform.gameObject.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            else
                                            {
                                                _hit.transform.gameObject.GetComponent<Renderer>().material.mainTexture = _PAINT_ImgViewer.sprite.texture;
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    _hit.transform.gameObject.GetComponent<Renderer>().material.color = _PAINT_ImgViewer.color;
                                    if (_PAINT_ImgViewer.sprite == null)
                                    {
                                        _hit.transform.gameObject.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    else
                                    {
                                        _hit.transform.gameObject.GetComponent<Renderer>().material.mainTexture = _PAINT_ImgViewer.sprite.texture;
                                    }
                                }
                                // After painting, _SHARE_MyMaterial is called on the parent's
                                // Object_Identity when the hit piece has a parent with that
                                // component.
                                if (_hit.transform.parent != null && _hit.transform.parent.GetComponent<Object_Identity>())
                                {
                                    _hit.transform.parent.GetComponent<Object_Identity>()._SHARE_MyMaterial();
                                }
                            }
                            else if (_hit.collider.name == "CBucket")
                            {
                                _SELECTED_Object = _hit.transform.gameObject;
                                _PAINT_SelectedColor = _hit.transform.gameObject.GetComponent<Renderer>().material.color;
                                _PAINT_ImgViewer.color = _PAINT_SelectedColor;
                            }
                            else if (_hit.collider.name == _Edit_Paint__Pos.name)
                            {
                                _SELECTED_Object = _Edit_Paint__Pos.gameObject;
                                _PAINT_ImgViewer.color = Color.white;
                                _PAINT_ImgViewer.sprite = null;
                            }
                        }

                        // The brush is shown and moved to the hit point in the swatch colour on
                        // every frame that the bucket is carried and the ray hits.
                        BRUSH_.gameObject.SetActive(true);
                        BRUSH_.enableEmission = true;
                        BRUSH_.startColor = _PAINT_ImgViewer.color;
                        BRUSH_.transform.position = _hit.point;
                        // A right click disarms the bucket: the brush is hidden, nothing is
                        // carried, and the swatch goes back to plain white with no sprite.
                        if (Input.GetMouseButtonDown(1))
                        {
                            BRUSH_.gameObject.SetActive(false);
                            BRUSH_.enableEmission = false;
                            _SELECTED_Object = null;
                            _PAINT_ImgViewer.color = Color.white;
                            _PAINT_ImgViewer.sprite = null;
                        }
                    }
                }

                if (_EditorType == _Editortype.Functions_)
                {

                    // Stage 3 with nothing carried: the OK_3 and CANCEL_3 buttons, the POS and
                    // palette pick-ups, and the controller tiles.
                    if (_SELECTED_Object == null)
                    {
                        //OK Button Stuff
                        if (_hit.collider.name == "OK_3")
                        {
                            _Continue__3.transform.localScale = Vector3.Lerp(_Continue__3.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                            if (Input.GetMouseButtonDown(0))
                            {
                                CONTINUE_EDITOR(3);
                                return;

                            }
                        }
                        else
                        {
                            _Continue__3.transform.localScale = Vector3.Lerp(_Continue__3.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                        }

                        if (_hit.collider.name == "CANCEL_3")
                        {
                            _Cancel__3.transform.localScale = Vector3.Lerp(_Cancel__3.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);
                            if (Input.GetMouseButtonDown(0))
                            {
                                Canceling = true;
                                _Cancel_3_Surement.SetActive(true);
                            }
                        }
                        else
                        {
                            _Cancel__3.transform.localScale = Vector3.Lerp(_Cancel__3.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                        }

                        //Edit of Position!
                        if (_hit.collider.name == "POS")
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                // POS lifts the stage 3 anchor with the toy.
                                _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                _SELECTED_Object = _hit.transform.parent.gameObject;
                            }
                            // Hovering POS or the palette hides any controller label left over
                            // from a tile.
                            if (SelectedController != null)
                            {
                                SelectedController.transform.FindChild("TXT").gameObject.SetActive(false);
                                SelectedController = null;
                            }

                        }
                        else if (_hit.collider.name == _FunctionsPackPalette.transform.name)
                        {
                            if (Input.GetMouseButtonDown(0))
                            {
                                _hit.transform.gameObject.GetComponent<Collider>().enabled = false;
                                _SELECTED_Object = _hit.transform.gameObject;
                            }
                            if (SelectedController != null)
                            {
                                SelectedController.transform.FindChild("TXT").gameObject.SetActive(false);
                                SelectedController = null;
                            }
                        }
                        //Controller!
                        else if (_hit.collider.name.Length > 10 && _hit.collider.name.Substring(0, 10) == "Controller")
                        {
                            //PLACECONTROLLER
                            if (Input.GetMouseButtonDown(0))
                            {
                                // Controller tiles are colliders whose name is longer than ten
                                // characters and starts with Controller, e.g. ControllerAir (13
                                // characters); one named just Controller is ignored. Clicking
                                // ControllerAir first removes any engine. It opens FUNCTION with
                                // the speed set to 12, puts a FUNCTIONS/ControllerAir preview in
                                // Place named like the tile, adds an AirplaneController engine and
                                // carries the preview.
                                if (_hit.collider.name == "ControllerAir")
                                {
                                    //if it already has a controller, remove the old one!
                                    if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                    {
                                        //kill it, and instantiate a new one.

                                        Destroy(_MySelectedRoot.GetComponent<_Functions_Engine>());
                                        Destroy(_SELECTED_Object);
                                        _SELECTED_Object = null;
                                    }

                                    // The speed field is reset to 12 whenever a controller is
                                    // placed, and that value becomes the engine's Speed on the
                                    // next frame through the parse in the carry branch.
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(true);
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text = "12";
                                    // The preview is instantiated under Place and then zeroed
                                    // locally, so it sits at Place's origin with Place's rotation.
                                    GameObject gm = Instantiate(Resources.Load("FUNCTIONS/ControllerAir", typeof(GameObject)), _FunctionsPackPalette.transform.FindChild("Place")) as GameObject;
                                    gm.transform.localPosition = Vector3.zero;
                                    gm.transform.localRotation = Quaternion.identity;
                                    //... name it.
                                    gm.name = _hit.transform.gameObject.name;
                                    //create the engine controller
                                    _MySelectedRoot.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.AirplaneController;
                                    _SELECTED_Object = gm;
                                }
                                // Same steps for the sea tile, with SeaController.
                                if (_hit.collider.name == "ControllerSea")
                                {
                                    //if it already has a controller, remove the old one!
                                    if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                    {

                                        //kill it, and instantiate a new one.

                                        Destroy(_MySelectedRoot.GetComponent<_Functions_Engine>());
                                        Destroy(_SELECTED_Object);
                                        _SELECTED_Object = null;
                                    }

                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(true);
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text = "12";
                                    GameObject gm = Instantiate(Resources.Load("FUNCTIONS/ControllerSea", typeof(GameObject)), _FunctionsPackPalette.transform.FindChild("Place")) as GameObject;
                                    gm.transform.localPosition = Vector3.zero;
                                    gm.transform.localRotation = Quaternion.identity;
                                    //... name it.
                                    gm.name = _hit.transform.gameObject.name;
                                    //create the engine controller
                                    _MySelectedRoot.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.SeaController;
                                    _SELECTED_Object = gm;
                                }
                                // Same steps for the land tile, with LandController.
                                if (_hit.collider.name == "ControllerLand")
                                {
                                    //if it already has a controller, remove the old one!
                                    if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                    {

                                        //kill it, and instantiate a new one.

                                        Destroy(_MySelectedRoot.GetComponent<_Functions_Engine>());
                                        Destroy(_SELECTED_Object);
                                        _SELECTED_Object = null;
                                    }

                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(true);
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text = "12";
                                    GameObject gm = Instantiate(Resources.Load("FUNCTIONS/ControllerLand", typeof(GameObject)), _FunctionsPackPalette.transform.FindChild("Place")) as GameObject;
                                    gm.transform.localPosition = Vector3.zero;
                                    gm.transform.localRotation = Quaternion.identity;
                                    //... name it.
                                    gm.name = _hit.transform.gameObject.name;
                                    //create the engine controller
                                    _MySelectedRoot.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.LandController;
                                    _SELECTED_Object = gm;
                                }
                                // Same steps for the helicopter tile, with HelicopterController.
                                if (_hit.collider.name == "ControllerHelicopter")
                                {
                                    //if it already has a controller, remove the old one!
                                    if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                    {

                                        //kill it, and instantiate a new one.

                                        Destroy(_MySelectedRoot.GetComponent<_Functions_Engine>());
                                        Destroy(_SELECTED_Object);
                                        _SELECTED_Object = null;
                                    }

                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(true);
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text = "12";
                                    GameObject gm = Instantiate(Resources.Load("FUNCTIONS/ControllerHelicopter", typeof(GameObject)), _FunctionsPackPalette.transform.FindChild("Place")) as GameObject;
                                    gm.transform.localPosition = Vector3.zero;
                                    gm.transform.localRotation = Quaternion.identity;
                                    //... name it.
                                    gm.name = _hit.transform.gameObject.name;
                                    //create the engine controller
                                    _MySelectedRoot.AddComponent<_Functions_Engine>().FunctionType = _Functions_Engine._Type_.HelicopterController;
                                    _SELECTED_Object = gm;
                                }
                            }

                            // Moves the TXT label to the hovered tile, hiding the previous tile's
                            // label first.
                            if (SelectedController != null)
                            {
                                if (SelectedController.transform.FindChild("TXT") != null)
                                {
                                    SelectedController.transform.FindChild("TXT").gameObject.SetActive(false);
                                    SelectedController = _hit.transform.gameObject;
                                    SelectedController.transform.FindChild("TXT").gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                SelectedController = _hit.transform.gameObject;
                                SelectedController.transform.FindChild("TXT").gameObject.SetActive(true);
                            }
                        }
                        else if (SelectedController != null && SelectedController.transform.FindChild("TXT") != null)
                        {
                            // Leaving the tiles hides the label and forgets the tile.
                            SelectedController.transform.FindChild("TXT").gameObject.SetActive(false);
                            SelectedController = null;
                        }
                    }
                    else if (_SELECTED_Object.name == _Edit_Functions__Pos.name)
                    {
                        //Selected Toy
                        if (_hit.collider.name == "Table3")
                        {
                            // The toy carry in stage 3 follows Table3, matching the other stages.
                            _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.3f;
                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.white;
                            _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.white;

                            if (Input.GetMouseButtonDown(0))
                            {
                                // Dropping the toy on Table3 re-enables the first child's collider
                                // and clears any highlight.
                                _SELECTED_Object.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                                if (hitGm != null)
                                {
                                    _DECOLOR_Object();
                                    hitGm = null;
                                }
                                _SELECTED_Object = null;
                            }
                        }
                        else
                        {
                            _SELECTED_Object.transform.GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                            _SELECTED_Object.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = Color.red;
                        }
                    }
                    else if (_SELECTED_Object.name == _FunctionsPackPalette.name)
                    {
                        // Functions palette carry on Table3, following the same pattern as the
                        // Parts and paint palettes.
                        if (_hit.collider.name == "Table3")
                        {
                            _SELECTED_Object.transform.position = _hit.point + Vector3.up * 0.02f;
                            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                            {
                                if (go.transform.root.name == _FunctionsPackPalette.name)
                                {
                                    if (go.GetComponent<Collider>())
                                    {
                                        go.GetComponent<Collider>().enabled = false;
                                    }
                                }
                            }
                            _SELECTED_Object.GetComponent<Renderer>().material.color = Color.white;

                            if (Input.GetMouseButtonDown(0))
                            {
                                _SELECTED_Object.GetComponent<Collider>().enabled = true;
                                foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
                                {
                                    if (go.transform.root.name == _FunctionsPackPalette.name)
                                    {
                                        if (go.GetComponent<Collider>())
                                        {
                                            go.GetComponent<Collider>().enabled = true;
                                        }
                                    }
                                }
                                if (hitGm != null)
                                {
                                    _DECOLOR_Object();
                                    hitGm = null;
                                }
                                _SELECTED_Object = null;
                            }
                        }
                        else
                        {
                            _SELECTED_Object.GetComponent<Renderer>().material.color = Color.red;
                        }

                    }
                    else if (_SELECTED_Object.name.Length > 10)
                    {
                        // Carrying a controller preview. Every frame the speed field is parsed
                        // into the engine's Speed. float.TryParse writes 0 when parsing fails, so
                        // 12 gives 12 while an empty field or abc gives 0.
                        if (_SELECTED_Object.name.Substring(0, 10) == "Controller")
                        {
                            //Get the speed...
                            float.TryParse(_FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text, out _MySelectedRoot.GetComponent<_Functions_Engine>().Speed);
                            // The remove prompt shows only while the mouse is over the preview
                            // inside Place and the toy has an engine.
                            if (_hit.collider.gameObject.name == _SELECTED_Object.name && _hit.transform.parent != null && _hit.transform.parent.name == "Place")
                            {
                                //Select The Controller & look for "Cancel" up...
                                if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                {
                                   
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(true);
                                }
                                else
                                {
                                    _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(false);
                            }

                            // Either mouse button on that preview removes the engine and the
                            // preview, closes the FUNCTION panel, resets the speed to 12 and hides
                            // the prompt. Clicking elsewhere leaves the preview carried.
                            if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
                            {
                                if (_hit.collider.gameObject.name == _SELECTED_Object.name && _hit.transform.parent != null && _hit.transform.parent.name == "Place")
                                {
                                    //if it already has a controller, remove the old one!
                                    if (_MySelectedRoot.GetComponent<_Functions_Engine>() != null)
                                    {

                                        //kill it, and instantiate a new one.

                                        Destroy(_MySelectedRoot.GetComponent<_Functions_Engine>());
                                        Destroy(_SELECTED_Object);
                                        _FunctionsPackPalette.transform.FindChild("FUNCTION").gameObject.SetActive(false);
                                        _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.InputField>().text = "12";
                                        _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(false);
                                        _SELECTED_Object = null;
                                    }
                                }

                            }

                            //OK Button Stuff
                            if (_hit.collider.name == "OK_3")
                            {
                                // The OK_3 and CANCEL_3 handling is repeated here because a
                                // carried preview keeps the nothing-carried branch from running.
                                _Continue__3.transform.localScale = Vector3.Lerp(_Continue__3.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);

                                if (Input.GetMouseButtonDown(0))
                                {
                                    CONTINUE_EDITOR(3);
                                    return;

                                }
                            }
                            else
                            {
                                _Continue__3.transform.localScale = Vector3.Lerp(_Continue__3.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                            }

                            if (_hit.collider.name == "CANCEL_3")
                            {
                                _Cancel__3.transform.localScale = Vector3.Lerp(_Cancel__3.transform.localScale, new Vector3(0.5f, 0.5f, 0.5f), 0.2f);
                                if (Input.GetMouseButtonDown(0))
                                {
                                    Canceling = true;
                                    _Cancel_3_Surement.SetActive(true);
                                }
                            }
                            else
                            {
                                _Cancel__3.transform.localScale = Vector3.Lerp(_Cancel__3.transform.localScale, new Vector3(0.40736f, 0.40736f, 0.40736f), 0.2f);
                            }
                        }
                        else
                        {
                            // A carried object named like a controller but not starting with
                            // Controller hides the remove prompt.
                            _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _FunctionsPackPalette.transform.FindChild("FUNCTION").GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Outside the editor, the cursor stays free while the player's creations or menu
            // screen is open; otherwise it is locked and hidden, and the stage 1 GUI is turned
            // off.
            if (MyPlayer.GetComponent<Player_Controller>().Creations_Enabled || MyPlayer.GetComponent<Player_Controller>().menu_enabled)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                _EDITOR_GUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Paint texture choice from a list button. The sprite spans the whole texture with its pivot
    /// at the bottom-left, so a 256 by 128 image gives Rect(0, 0, 256, 128). A null texture clears
    /// the sprite so buckets paint colour only. Either way the first active CBucket becomes the
    /// carried object, arming painting as a bucket click would.
    /// </summary>
    public void Select_Material(Texture2D texture)
    {
        if (texture != null)
        {
            Selected_Texture = texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            sprite.name = texture.name;

            _PAINT_ImgViewer.sprite = sprite;
            _SELECTED_Object = GameObject.Find("CBucket");
        }
        else
        {
            _PAINT_ImgViewer.sprite = null;
            _SELECTED_Object = GameObject.Find("CBucket");
        }
    }

    public void Add_Texture()
    {
        DialogExplorer.SetActive(true);
        // Activates the dialog panel and calls its quick-open method with false.
        DialogExplorer.GetComponent<_FileDialogExplorer_>()._Z_OPEN_DIALOG_QUICK(false);

       
    }

    /// <summary>
    /// Opens the texture folder with the operating system's default handler. The path is built by
    /// plain concatenation, so any separator between Data and the folder name must come from
    /// _FOLDER_Textures.
    /// </summary>
    public void Open_Texture()
    {
        
        System.Diagnostics.Process.Start(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures);

    }

    /// <summary>
    /// Rebuilds the paint texture list from image files in the texture folder. It adds a No Texture
    /// button, one button per .jpg, .bmp or .png file, a + button that opens the file dialog and an
    /// Open Textures button. A missing folder leaves the list unchanged.
    /// </summary>
    public void Get_Textures()
    {
        // Only IOException is caught; it ends the rebuild and keeps whatever buttons were already
        // made, while other exceptions reach the caller.
        try
        {
            if (Directory.Exists(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures))
                {
                    // Num counts every file, image or not; non-image files are skipped inside the
                    // loop and produce no button.
                    int Num = Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures).Length;

                    // The previous list is removed by destroying the container's first child.
                    // Destroy takes effect at the end of the frame, so the old list exists
                    // alongside the new one until then.
                    if (_PAINT_TextureContent.transform.childCount > 0 && _PAINT_TextureContent.transform.GetChild(0) != null)
                    {
                        Destroy(_PAINT_TextureContent.transform.GetChild(0).gameObject);
                    }

                    GameObject _myContent = Instantiate(_PAINT_ContentInstance, _PAINT_TextureContent.transform) as GameObject;
                    // The new content object is made the ScrollRect's content, so the ScrollRect
                    // must sit on the container's parent.
                    _PAINT_TextureContent.transform.parent.GetComponent<UnityEngine.UI.ScrollRect>().content = _myContent.GetComponent<RectTransform>();
                    // The No Texture button calls Select_Material(null), clearing the sprite and
                    // arming the bucket.
                    GameObject _NoTextureButton = Instantiate(_PAINT_ButtonInstance, _myContent.transform) as GameObject;
                    _NoTextureButton.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Sliced;

                    _NoTextureButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                        () =>
                        {
                            Select_Material(null);
                        });

                    // Button labels are built in code as objects named TXT that use the built-in
                    // Arial font.
                    GameObject _NoTextureText = new GameObject("TXT");
                    _NoTextureText.AddComponent<UnityEngine.UI.Text>().text = "No Texture";
                    _NoTextureText.GetComponent<UnityEngine.UI.Text>().fontSize = 15;
                    _NoTextureText.GetComponent<UnityEngine.UI.Text>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                    _NoTextureText.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
                    _NoTextureText.transform.parent = _NoTextureButton.transform;
                    _NoTextureText.transform.localPosition = Vector3.zero;
                    _NoTextureText.transform.rotation = Quaternion.identity;
                    _NoTextureText.GetComponent<UnityEngine.UI.Text>().color = Color.black;

                    // The file list is read again on each access, so index i refers to the i-th
                    // entry of a fresh listing. The extension test is case-sensitive, so photo.PNG
                    // is skipped.
                    for (int i = 0; i < Num; i++)
                    {
                        if (Path.GetExtension(Path.GetFileName(Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures)[i])) == ".jpg" || Path.GetExtension(Path.GetFileName(Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures)[i])) == ".bmp" || Path.GetExtension(Path.GetFileName(Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures)[i])) == ".png")
                        {
                            GameObject _TextureButton = Instantiate(_PAINT_ButtonInstance, _myContent.transform) as GameObject;

                            // The 100 by 100 size is a placeholder; LoadImage replaces it with the
                            // image's own size when it decodes the bytes.
                            byte[] bytes = System.IO.File.ReadAllBytes(Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures)[i]);
                            Texture2D tex = new Texture2D(100, 100);
                            tex.LoadImage(bytes);
                            // Each texture button's sprite covers the whole decoded image and is
                            // named after the file, e.g. brick.png.
                            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                            tex.name = Path.GetFileName(Directory.GetFiles(Application.dataPath + "/Data" + GetComponent<Save_Load_System>()._FOLDER_Textures)[i]);
                            sprite.name = tex.name;

                           
                            _TextureButton.GetComponent<UnityEngine.UI.Image>().sprite = sprite;

                            _TextureButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                                () =>
                                {
                                    // _TextureButton is declared inside the loop, so each lambda
                                    // captures its own button and selects that button's texture.
                                    Select_Material(_TextureButton.GetComponent<UnityEngine.UI.Image>().sprite.texture);
                                });

                        }
                    }

                    // The + button calls Add_Texture to open the file dialog.
                    GameObject _AddTextureButton = Instantiate(_PAINT_ButtonInstance, _myContent.transform) as GameObject;
                    _AddTextureButton.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Sliced;

                    _AddTextureButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                               () =>
                               {
                                   Add_Texture();
                               });

                    GameObject _AddTextureText = new GameObject("TXT");
                    _AddTextureText.AddComponent<UnityEngine.UI.Text>().text = "+";
                    _AddTextureText.GetComponent<UnityEngine.UI.Text>().fontSize = 30;
                    _AddTextureText.GetComponent<UnityEngine.UI.Text>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                    _AddTextureText.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
                    _AddTextureText.GetComponent<UnityEngine.UI.Text>().resizeTextForBestFit = true;
                    _AddTextureText.transform.parent = _AddTextureButton.transform;
                    _AddTextureText.transform.localPosition = Vector3.zero;
                    _AddTextureText.transform.rotation = Quaternion.identity;
                    _AddTextureText.GetComponent<UnityEngine.UI.Text>().color = Color.black;


                    // The Open Textures button calls Open_Texture to show the folder.
                    GameObject _OpenTexturesButton = Instantiate(_PAINT_ButtonInstance, _myContent.transform) as GameObject;
                    _OpenTexturesButton.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Sliced;

                    _OpenTexturesButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                               () =>
                               {

                                   Open_Texture();
                               });

                    GameObject _OpenTexturesText = new GameObject("TXT");
                    _OpenTexturesText.AddComponent<UnityEngine.UI.Text>().text = "Open Textures";
                    _OpenTexturesText.GetComponent<UnityEngine.UI.Text>().fontSize = 15;
                    _OpenTexturesText.GetComponent<UnityEngine.UI.Text>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                    _OpenTexturesText.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
                    _OpenTexturesText.transform.parent = _OpenTexturesButton.transform;
                    _OpenTexturesText.transform.localPosition = Vector3.zero;
                    _OpenTexturesText.transform.rotation = Quaternion.identity;
                    _OpenTexturesText.GetComponent<UnityEngine.UI.Text>().color = Color.black;

                    // The content root is reset to unit scale, identity rotation and the
                    // container's origin once all buttons are added.
                    _myContent.transform.localScale = Vector3.one;
                    _myContent.transform.rotation = Quaternion.identity;
                    _myContent.transform.localPosition = Vector3.zero;
                }
        }
        catch (System.IO.IOException)
        {
        }
    }

    /// <summary>
    /// Plays a clip on a new Audier object at volume 0.4 with a SelfDestroyer attached. Each call
    /// makes its own object, so overlapping clicks do not cut each other off.
    /// </summary>
    public void Process_CLICK_Audio(AudioClip clip)
    {
        // The new object is created at the world origin, and the clip is assigned to its
        // AudioSource before Play.
        GameObject _Audier = new GameObject("Audier");
        _Audier.AddComponent<AudioSource>().volume = 0.4f;
        _Audier.AddComponent<SelfDestroyer>();
        _Audier.GetComponent<AudioSource>().clip = clip;
        _Audier.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Tints the hovered piece green: each child with a Renderer when the piece has children,
    /// otherwise its own Renderer. Reading Renderer.material gives a per-renderer material
    /// instance, so only this piece changes colour.
    /// </summary>
    void _COLOR_Object()
    {
        if (hitGm != null)
        {
            // With children present, only children carrying a Renderer are tinted; a childless
            // piece must have its own Renderer.
            if (hitGm.transform.childCount > 0)
            {
                foreach (Transform tr in hitGm.transform)
                {
                    if (tr.GetComponent<Renderer>())
                    {
                        tr.GetComponent<Renderer>().material.color = Color.green;
                    }
                }
            }
            else
            {
                hitGm.GetComponent<Renderer>().material.color = Color.green;
            }
        }
    }
    /// <summary>
    /// Reverse of _COLOR_Object: it sets the same renderers to plain white rather than to a saved
    /// colour.
    /// </summary>
    void _DECOLOR_Object()
    {
        if (hitGm != null)
        {
            if (hitGm.transform.childCount > 0)
            {
                foreach (Transform tr in hitGm.transform)
                {
                    if (tr.GetComponent<Renderer>())
                    {
                        tr.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
            }
            else
            {
                hitGm.GetComponent<Renderer>().material.color = Color.white;
            }

        }
    }
}
