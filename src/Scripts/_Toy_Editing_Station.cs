/*
 * Lets each table open one stage of a shared _Toy_Editing_Controller, keeping the order editing,
 * then painting, then functions, through the controller's Currently_Editing and Currently_Painted
 * flags. On entry it writes the stage into the controller, turns on that stage's palettes and
 * buttons, hides the player and glove, detaches the controller and hands the stage's stand
 * transform to the editor camera.
 */
using UnityEngine;

//On each table: when the player stands at it and presses E, and the table's step is due, enters its editor mode
public class _Toy_Editing_Station : MonoBehaviour
{
    public _Toy_Editing_Controller Editor;
    public _Toy_Editing_Controller._Editortype _EditorType;
    public _Toy_Editing_Controller._type _Type;
    public float Reach = 3.5f;

    void Update()
    {
        // IN_EDITOR_ stops a second table from entering while one is open, and entering
        // deactivates the player, which this check also requires.
        if (!Editor.IN_EDITOR_ && Editor.MyPlayer.activeInHierarchy && Input.GetKeyDown(KeyCode.E) && Vector3.Distance(Editor.MyPlayer.transform.position, transform.position) < Reach && _IS_DUE())
        {
            _ENTER_EDITOR();
        }
    }

    /// <summary>
    /// Editing is due until Currently_Editing is set, painting only after editing and before
    /// painting is done, and any other editor type, Functions_ among them, only once painted; so an
    /// edited toy cannot be edited again at an Editing table.
    /// </summary>
    bool _IS_DUE()
    {
        if (_EditorType == _Toy_Editing_Controller._Editortype.Editing_)
        {
            return !Editor.Currently_Editing;
        }
        if (_EditorType == _Toy_Editing_Controller._Editortype.Painting_)
        {
            return Editor.Currently_Editing && !Editor.Currently_Painted;
        }
        return Editor.Currently_Painted;
    }

    //The reverse of the exits in _Toy_Editing_Controller
    void _ENTER_EDITOR()
    {
        Editor.IN_EDITOR_ = true;
        Editor._EditorType = _EditorType;
        // The construction stand is the default; the painting and functions branches replace it.
        Transform Stand = Editor._Edit_Construct__Pos;

        if (_EditorType == _Toy_Editing_Controller._Editortype.Editing_)
        {
            Editor._Type = _Type;
            Editor._Choosing_Root = true;
            if (_Type == _Toy_Editing_Controller._type._Air)
            {
                Editor._AirPackPalette_ROOTS.SetActive(true);
            }
            if (_Type == _Toy_Editing_Controller._type._Land)
            {
                Editor._LandPackPalette_ROOTS.SetActive(true);
            }
            if (_Type == _Toy_Editing_Controller._type._Sea)
            {
                Editor._SeaPackPalette_ROOTS.SetActive(true);
            }
        }
        if (_EditorType == _Toy_Editing_Controller._Editortype.Painting_)
        {
            Stand = Editor._Edit_Paint__Pos;
            Editor._PaintPackPalette.SetActive(true);
            Editor._Continue__2.SetActive(true);
            Editor._Cancel__2.SetActive(true);
            Editor.Get_Textures();
        }
        if (_EditorType == _Toy_Editing_Controller._Editortype.Functions_)
        {
            Stand = Editor._Edit_Functions__Pos;
            Editor._FunctionsPackPalette.SetActive(true);
            Editor._Continue__3.SetActive(true);
            Editor._Cancel__3.SetActive(true);
        }

        Editor.MyPlayer.GetComponent<Player_Controller>()._MySittingObject = gameObject;
        Editor.transform.parent = null;
        Editor.MyPlayer.SetActive(false);
        Editor.MyPlayer.GetComponent<Player_Controller>().myGlove.SetActive(false);

        _EDITOR_Movement_Camera EditorCamera = Editor.GetComponent<_EDITOR_Movement_Camera>();
        EditorCamera._CenterObject = Stand;
        // myfixer may be absent; when present it is moved first, so its CharacterController is
        // enabled already at the editor's position.
        if (EditorCamera.myfixer != null)
        {
            EditorCamera.myfixer.transform.position = Editor.transform.position;
            EditorCamera.myfixer.GetComponent<CharacterController>().enabled = true;
        }
        EditorCamera.enabled = true;
    }
}
