/*
 * Moves an editor camera around a center point with the mouse: the wheel zooms along the view
 * direction, a configurable key (middle mouse by default) pans, and in free mode the right button
 * turns the view. Awake settles the center, places the camera 25 units behind or above it, and
 * attaches a CharacterController either to the camera or, for smooth movement, to a separate
 * helper object. Update then either moves the camera itself or moves the helper and lets the
 * camera ease toward the helper's position and rotation. In every mode the moved object is drawn
 * back toward the center once it strays past the stored scroll distance, and wheel input builds up
 * Camera_Movement, which the controller's Move applies scaled by frame time.
 */
using UnityEngine;

[AddComponentMenu("Example Studio/Camera/Editor Camera")]
public class _EDITOR_Movement_Camera : MonoBehaviour
{
    /// <summary>
    /// Read only when _CenterObject is empty, to place the center that Awake creates, so it must be
    /// assigned in that case.
    /// </summary>
    public GameObject MainPlayer;
    /// <summary>
    /// Free_Camera lets the right mouse button turn the view; Middle_Camera keeps the view aimed at
    /// the center with LookAt every frame.
    /// </summary>
    public enum EditorMode
    {
        Middle_Camera,
        Free_Camera
    }
    /// <summary>
    /// Only consulted when _EditorType is View_Perspective; top view ignores it.
    /// </summary>
    [Header("_/Type of Camera Editor Movement (IF PERSPECTIVE ONLY)")]
    public EditorMode _CameraType;

    public enum EditorMode_View
    {
        View_Top,
        View_Perspective
    }
    [Header("_/Editor Type")]
    public EditorMode_View _EditorType = EditorMode_View.View_Perspective;

    [Header("_/Main Center Object [Point of View]")]
    [Tooltip("Debug will notice you, if the variable will be empty.")]
    public Transform _CenterObject;

    [Header("_/Movement Control")]
    public KeyCode _EditorCamera_Controls_XY = KeyCode.Mouse2;
    [Header("_/Smooth Movement")]
    [Tooltip("True- smooth movement, False- classic movement")]
    public bool _SmoothMovement = true;

    [Header("_/Basic Speed Values and Scroll Settings")]
    public float _SpeedOfMovement_XY = 0.5f;
    /// <summary>
    /// Fraction of the remaining gap the camera closes toward the helper each frame: a gap of 10
    /// units shrinks by 0.8 to 9.2.
    /// </summary>
    public float _SpeedOfSmooth = 0.08f;
    public float _SpeedOfRotation_XYZW = 2.5f;
    public float _SpeedOfScroll = 20f;
    /// <summary>
    /// Past this distance from the center the moved object is pulled 2% (10% for the smooth
    /// perspective helper) of the way back each frame, so with defaults the 25-unit start is drawn
    /// in to 20 in perspective view.
    /// </summary>
    public float _Maximum_Scroll_Distance = 20f;

    /// <summary>
    /// Reference distance from the center; the pull-back checks allow it plus 1 (plus 2 while
    /// panning in the non-smooth middle camera) before drawing the object in.
    /// </summary>
    float Scroll_Distance;
    /// <summary>
    /// Accumulated mouse angles in degrees, applied on top of Original_THIS_Rotation so turns are
    /// relative to the starting orientation.
    /// </summary>
    float rotX, rotY;
    Quaternion Original_THIS_Rotation;
    /// <summary>
    /// Velocity handed to CharacterController.Move; wheel frames add to it and it is zeroed on
    /// frames with no input.
    /// </summary>
    Vector3 Camera_Movement;
    private int ViewMode;

    /// <summary>
    /// Awake stores the smoothing helper here when smooth movement is on.
    /// </summary>
    public GameObject myfixer;

    private void Awake()
    {
        if (_CenterObject == null)
        {
            GameObject CenterObjectMODEL = new GameObject("_CenterObject_FIX");
            CenterObjectMODEL.transform.position = MainPlayer.transform.position;
            _CenterObject = CenterObjectMODEL.transform;
            Debug.LogWarning("_EDITOR_Station Debug ERROR: Center object is empty. Name of variable: *_CenterObject*. The object will be automatically created.");
        }
             //---------------------------------------------------------> Main Perspective

        if (_EditorType == EditorMode_View.View_Perspective) transform.position = _CenterObject.position + Vector3.back * 25;
        else transform.position = _CenterObject.position + Vector3.up * 25;

        //-------------------------------------> Main Movement

        if (_SmoothMovement)
        {
            // Update finds this helper by this exact name each frame, so renaming it or creating a
            // second object with the same name changes which object is driven.
            GameObject SmoothHelpGameObject = new GameObject("SmoothHelpGameObject");
            SmoothHelpGameObject.transform.position = transform.position;
            SmoothHelpGameObject.AddComponent<CharacterController>();
            // Zero height with radius 0.3 leaves the controller as a small sphere that collides
            // while moving.
            SmoothHelpGameObject.GetComponent<CharacterController>().height = 0;
            SmoothHelpGameObject.GetComponent<CharacterController>().radius = 0.3f;
            // Layer 2 is Unity's built-in Ignore Raycast layer, so default raycasts pass through
            // the helper's collider.
            SmoothHelpGameObject.layer = 2;


            myfixer = SmoothHelpGameObject;
        }
        else
        {
            // The camera carries its own controller here, which the non-smooth branches of Update
            // call Move on.
            gameObject.AddComponent<CharacterController>();
            GetComponent<CharacterController>().height = 0;
            GetComponent<CharacterController>().radius = 0.3f;
        }

        // Equals 25 right after the placement above, and stays that value until a wheel frame in
        // perspective view recomputes it.
        Scroll_Distance = Vector3.Distance(transform.position, _CenterObject.position);
        Original_THIS_Rotation = transform.rotation;
    }

    void Update()
    {
        if (_EditorType == EditorMode_View.View_Perspective)
        {
            // Non-smooth perspective: the camera itself is rotated, panned and moved.
            if (!_SmoothMovement)
            {
                if (_CameraType == EditorMode.Free_Camera)
                {
                    // Separate from the wheel chain below, so turning and zooming can happen in
                    // the same frame.
                    if (Input.GetMouseButton(1))
                    {
                        rotX += Input.GetAxis("Mouse X") * _SpeedOfRotation_XYZW;
                        rotY += Input.GetAxis("Mouse Y") * _SpeedOfRotation_XYZW;
                        Quaternion Rotation_AroundY = Quaternion.AngleAxis(rotX, Vector3.up);
                        Quaternion Rotation_AroundX = Quaternion.AngleAxis(rotY, -Vector3.right);
                        // Yaw about world up is applied before pitch about the camera's left axis;
                        // rotY is negated through -Vector3.right so moving the mouse up tilts the
                        // view up.
                        transform.localRotation = Original_THIS_Rotation * Rotation_AroundY * Rotation_AroundX;

                    }
                    if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                    {
                        // Distance is recomputed before Move runs, so the reference lags one wheel
                        // step behind the movement it records.
                        Camera_Movement += -transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(transform.position, _CenterObject.position);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                    {
                        Camera_Movement += transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(transform.position, _CenterObject.position);
                    }
                    else if (Input.GetKey(_EditorCamera_Controls_XY))
                    {
                        Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                        Camera_Movement = transform.TransformDirection(Camera_Movement);
                        // The pan is applied to the position directly, and the same vector is also
                        // passed to Move below, scaled by frame time.
                        transform.position += Camera_Movement;

                    }
                    else Camera_Movement = Vector3.zero;
                }
                else
                {
                    if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                    {
                        Camera_Movement += -transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(transform.position, _CenterObject.position);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                    {
                        Camera_Movement += transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(transform.position, _CenterObject.position);
                    }
                    else if (Input.GetKey(_EditorCamera_Controls_XY))
                    {
                        Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                        Camera_Movement = transform.TransformDirection(Camera_Movement);
                        transform.position += Camera_Movement;

                        // Panning sideways while orbiting raises the distance; beyond 2 units over
                        // the reference the camera slides 2% toward the center.
                        if (Vector3.Distance(transform.position, _CenterObject.position) > Scroll_Distance + 2f) transform.position = Vector3.Lerp(transform.position, _CenterObject.position, 0.02f);
                    }
                    else Camera_Movement = Vector3.zero;

                    transform.LookAt(_CenterObject);
                }
                if (_CenterObject != null)
                {
                    // The current distance is measured again here after the panning and turning
                    // above have moved the camera.
                    float Current_CenterDistance = Vector3.Distance(transform.position, _CenterObject.position);
                    if (Current_CenterDistance > _Maximum_Scroll_Distance) transform.position = Vector3.Lerp(transform.position, _CenterObject.position, 0.02f);

                }
                if (Vector3.Distance(transform.position, _CenterObject.position) > Scroll_Distance + 1f) transform.position = Vector3.Lerp(transform.position, _CenterObject.position, 0.02f);
                // A single wheel tick adds 20 units of forward, so at 60 frames a second Move
                // covers about 0.33 units before the next idle frame zeroes it.
                transform.GetComponent<CharacterController>().Move(Camera_Movement * Time.deltaTime);

            }
            else
            {
                // Smooth perspective: input drives the helper, and the camera only follows it
                // further down.
                GameObject SmoothHelpGameObject = GameObject.Find("SmoothHelpGameObject");

                if (_CameraType == EditorMode.Free_Camera)
                {
                    // Unlike the non-smooth branch, rotation here is an else-if, so wheel and pan
                    // input are ignored while the right button is held.
                    if (Input.GetMouseButton(1))
                    {
                        rotX += Input.GetAxis("Mouse X") * _SpeedOfRotation_XYZW;
                        rotY += Input.GetAxis("Mouse Y") * _SpeedOfRotation_XYZW;
                        Quaternion Rotation_AroundY = Quaternion.AngleAxis(rotX, Vector3.up);
                        Quaternion Rotation_AroundX = Quaternion.AngleAxis(rotY, -Vector3.right);
                        SmoothHelpGameObject.transform.localRotation = Original_THIS_Rotation * Rotation_AroundY * Rotation_AroundX;

                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                    {
                        Camera_Movement += -SmoothHelpGameObject.transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                    {
                        Camera_Movement += SmoothHelpGameObject.transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position);
                    }
                    else if (Input.GetKey(_EditorCamera_Controls_XY))
                    {
                        Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                        Camera_Movement = SmoothHelpGameObject.transform.TransformDirection(Camera_Movement);
                        SmoothHelpGameObject.transform.position += Camera_Movement;

                        if (Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position) > Scroll_Distance + 1f) SmoothHelpGameObject.transform.position = Vector3.Lerp(SmoothHelpGameObject.transform.position, _CenterObject.position, 0.02f);
                    }
                    else Camera_Movement = Vector3.zero;
                }
                else
                {
                    // Zooming is skipped while the _Toy_Editing_Controller on this object has a
                    // selected object, leaving the wheel to the editing side.
                    if (Input.GetAxis("Mouse ScrollWheel") < 0f && GetComponent<_Toy_Editing_Controller>()._SELECTED_Object == null)
                    {
                        Camera_Movement += -SmoothHelpGameObject.transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position);
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") > 0f && GetComponent<_Toy_Editing_Controller>()._SELECTED_Object == null)
                    {
                        Camera_Movement += SmoothHelpGameObject.transform.forward * _SpeedOfScroll;
                        Scroll_Distance = Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position);
                    }
                    else if (Input.GetKey(_EditorCamera_Controls_XY))
                    {
                        Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                        // Pan direction comes from the camera's own axes, which trail the helper's
                        // while the smoothing catches up.
                        Camera_Movement = transform.TransformDirection(Camera_Movement);
                        SmoothHelpGameObject.transform.position += Camera_Movement;

                    }
                    else Camera_Movement = Vector3.zero;
                    SmoothHelpGameObject.transform.LookAt(_CenterObject);
                }

                // The camera closes _SpeedOfSmooth of the gap to the helper in position and
                // rotation each frame, giving the eased motion.
                transform.position = Vector3.Lerp(transform.position, SmoothHelpGameObject.transform.position, _SpeedOfSmooth);
                transform.rotation = Quaternion.Lerp(transform.rotation, SmoothHelpGameObject.transform.rotation, _SpeedOfSmooth);
                if (_CenterObject != null)
                {
                    float Current_CenterDistance = Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position);
                    // The helper, not the camera, is clamped, so the camera follows it back inward
                    // through the smoothing above.
                    if (Current_CenterDistance > _Maximum_Scroll_Distance) SmoothHelpGameObject.transform.position = Vector3.Lerp(SmoothHelpGameObject.transform.position, _CenterObject.position, 0.1f);

                }
                if (Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position) > Scroll_Distance + 1f) SmoothHelpGameObject.transform.position = Vector3.Lerp(SmoothHelpGameObject.transform.position, _CenterObject.position, 0.02f);
                SmoothHelpGameObject.transform.GetComponent<CharacterController>().Move(Camera_Movement * Time.deltaTime);
            }
        }
        else //<----------------------------------------------- View Top Settings
        {
            if (!_SmoothMovement)
            {
                // Top view forces the camera to look straight down every frame, so forward is
                // world down and the wheel changes height.
                transform.rotation = Quaternion.LookRotation(Vector3.down);

                if (Input.GetKey(_EditorCamera_Controls_XY))
                {
                    Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                    Camera_Movement = transform.TransformDirection(Camera_Movement);
                    transform.position += Camera_Movement;

                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    // Scroll_Distance is never recomputed in top view, so it keeps its Awake value
                    // (25 with defaults) and the check below pulls back once the camera is more
                    // than 26 units from the center.
                    Camera_Movement += -transform.forward * _SpeedOfScroll;

                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    Camera_Movement += transform.forward * _SpeedOfScroll;
                }
                else Camera_Movement = Vector3.zero;
                if (Vector3.Distance(transform.position, _CenterObject.position) > Scroll_Distance + 1f) transform.position = Vector3.Lerp(transform.position, _CenterObject.position, 0.02f);
                transform.GetComponent<CharacterController>().Move(Camera_Movement * Time.deltaTime);
            }
            else
            {
                GameObject SmoothHelpGameObject = GameObject.Find("SmoothHelpGameObject");
                // The helper is held looking straight down; the camera takes that rotation on
                // through the Lerp below.
                SmoothHelpGameObject.transform.rotation = Quaternion.LookRotation(Vector3.down);

                if (Input.GetKey(_EditorCamera_Controls_XY))
                {
                    Camera_Movement = new Vector3(-Input.GetAxis("Mouse X") * _SpeedOfMovement_XY, -Input.GetAxis("Mouse Y") * _SpeedOfMovement_XY, 0);
                    // Panning moves the helper directly; this chain is separate from the wheel
                    // chain below, whose final else zeroes Camera_Movement, so the pan vector is
                    // not passed on to Move.
                    Camera_Movement = transform.TransformDirection(Camera_Movement);
                    SmoothHelpGameObject.transform.position += Camera_Movement;

                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    Camera_Movement += -SmoothHelpGameObject.transform.forward * _SpeedOfScroll;

                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    Camera_Movement += SmoothHelpGameObject.transform.forward * _SpeedOfScroll;
                }
                else Camera_Movement = Vector3.zero;

                // Same per-frame easing toward the helper as in perspective view.
                transform.position = Vector3.Lerp(transform.position, SmoothHelpGameObject.transform.position, _SpeedOfSmooth);
                transform.rotation = Quaternion.Lerp(transform.rotation, SmoothHelpGameObject.transform.rotation, _SpeedOfSmooth);
                if (Vector3.Distance(SmoothHelpGameObject.transform.position, _CenterObject.position) > Scroll_Distance + 1f) SmoothHelpGameObject.transform.position = Vector3.Lerp(SmoothHelpGameObject.transform.position, _CenterObject.position, 0.02f);
                SmoothHelpGameObject.transform.GetComponent<CharacterController>().Move(Camera_Movement * Time.deltaTime);

            }
        }
    }
}
