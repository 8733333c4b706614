/*
 * Drives a first-person player in a Unity scene that runs either online through Photon or offline.
 * Each frame, Update reads input to move a CharacterController, steer a ridden ship, lead a
 * spawned follower, run a god mode, toggle the menu, task, utility and cheat panels, and set
 * cursor locking. Start must run first: it finds or adds the controller and attaches the main
 * camera. When connected, it also looks up every Canvas widget by name and wires the button
 * listeners. Task completion and the player level live in PlayerPrefs; _TASK_Completed_Void writes
 * them and __TASKS_ENGINE copies them each frame into My_TASKS and the task checkmarks.
 * ObjectInteraction raycasts from the camera to pick up, throw or fire held objects, take control
 * of toys through their _Functions_Engine, or grab a ship wheel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Expects to sit on the player root with a child named "Glove". When connected it also needs a
/// child named "MainCamera" whose first child is the glove anchor.
/// </summary>
public class Player_Controller : MonoBehaviour {
	[Header("---UI---")]
	public Text UI_ObjectInfo;
	public GameObject UI_MENU;
	/// <summary>
	/// True while the pause menu is open; it stops mouse look in CamRot and unlocks the cursor.
	/// </summary>
	public bool menu_enabled;
	public GameObject _CREDITS;
	/// <summary>
	/// While true, Update skips walking and mutes footstep audio; when connected, it also scrolls
	/// the credits panel upward.
	/// </summary>
	public bool _CREDITS_Enabled;
	/// <summary>
	/// Never looked up in code, so it must be assigned in the inspector; Start deactivates it on
	/// the connected path.
	/// </summary>
	public GameObject _CREDITS_Camera;
	public GameObject _MyCreations;
	public RectTransform _MyCreations_ContentPrefab;
	public GameObject _MyCreations_ButtonPrefab;
	/// <summary>
	/// Set by G or Tab, which also disables this component; DISABLE_CREATIONS clears it and
	/// re-enables the component.
	/// </summary>
	public bool Creations_Enabled;

	[Header("---P Movement---")]
	public float Player_Speed = 5;
	/// <summary>
	/// Multiplies the raw mouse axes in CamRot; the result is added as degrees to the look angles.
	/// </summary>
	public float Player_RotationSpeed = 10;
	/// <summary>
	/// Vertical velocity loses Gravity * deltaTime per frame; at 15 and 60 fps that is 0.25 units/s
	/// per frame.
	/// </summary>
	protected float Gravity = 15;
	/// <summary>
	/// Base rotation for the look quaternions in CamRot; it stays identity because nothing
	/// reassigns it.
	/// </summary>
	private Quaternion myrot = Quaternion.identity;

	[Header("---Animations---")]
	public AnimationClip Anim_Idle;
	public AnimationClip Anim_Idle_Holding;
	public AnimationClip Anim_Throw;

	CharacterController controller;
	/// <summary>
	/// Kept between frames, so while airborne outside god mode the last ground velocity carries on
	/// and only gravity changes it.
	/// </summary>
	Vector3 direction;

	Camera myCam;
	/// <summary>
	/// Start detaches it from the player, so Update can make it trail its anchor by interpolation
	/// instead of moving rigidly.
	/// </summary>
	public GameObject myGlove;

	[Header("---Object Interactor---")]
	public GameObject myHolder;
	public GameObject myGlovePosition;
	/// <summary>
	/// Set together with KeepingObject_Object when ObjectInteraction grabs an object; both are
	/// cleared on release or throw.
	/// </summary>
	public bool KeepingObject;
	public GameObject KeepingObject_Object;
	/// <summary>
	/// While true, the left-button stance update in Update is skipped, so the Throw stance lasts
	/// until EndThrow clears it after one second.
	/// </summary>
	bool throwing;

	public enum _Stance{
		Idle,
		Hold,
		Throw
	}
	public _Stance Stance;

	/// <summary>
	/// Both airplane and helicopter control reuse this material and render texture, so only one toy
	/// camera feed is shown at a time.
	/// </summary>
	public Material _CAMERA_Material;
	public RenderTexture _CAMERA_RenderTexture;

	[Header("---Camera Transform---")]
	public Camera_PosConfig Camera_Transform;
	[System.Serializable]
	public class Camera_PosConfig{
		public Vector3 CamPosition = new Vector3(0, 1, 1);
		public Quaternion CamRotation = Quaternion.identity;
	}

	[HideInInspector]
	public GameObject _MySittingObject;
	/// <summary>
	/// While true, ObjectInteraction ignores pickups and only listens for the middle click that
	/// releases the toy.
	/// </summary>
	public bool _Controlling_TOY;
	public GameObject Toy_;
	public GameObject Controller_;
	public GameObject MyStartingCamera;

	/// <summary>
	/// Must hold at least 12 entries, because __TASKS_ENGINE writes indices 0 to 11, one for each
	/// PlayerPrefs key TASK_1 to TASK_12.
	/// </summary>
	public bool[] My_TASKS;
	public GameObject _TASKS_UI_Panel;
	public GameObject _TASKS_UI_Items;
	/// <summary>
	/// Each utility item has a child "Raycaster" that __TASKS_ENGINE keeps active until the level
	/// passes that item's threshold.
	/// </summary>
	public GameObject _UTILITIES_UI_Panel;
	public GameObject _UTILITIES_UI_Item1;
	public GameObject _UTILITIES_UI_Item2;
	public GameObject _UTILITIES_UI_Item3;
	public GameObject _UTILITIES_UI_Item4;
	public GameObject _UTILITIES_UI_Item5;
	public GameObject _TASKS_Completed;
	public GameObject _Cheats_InputField;
	/// <summary>
	/// Toggle flags for the tasks, utilities and cheat panels; each stays in step with its panel's
	/// active state.
	/// </summary>
	public bool EnableDisable_Tasks;
	public bool EnableDisable_Utilities;
	public bool EnableDisable_Cheats;
	/// <summary>
	/// Captured in Start, before god mode can raise the speed, so leaving god mode restores the
	/// inspector speed.
	/// </summary>
	float PlayerSpeedBefore;
	public bool ImGod;
	/// <summary>
	/// The networked follower spawned by the "MyFriend" utility; _ITEM_CLICKED keeps at most one by
	/// destroying the old one first.
	/// </summary>
	GameObject MyFriend;

	/// <summary>
	/// Captured in Start on the connected path; every _CREDITS_ENABLED call restarts the scroll 1.5
	/// units above it.
	/// </summary>
	Vector3 credits_FirstPosition;
	/// <summary>
	/// Used only by the god-mode spawn raycast; the other raycasts here test every layer.
	/// </summary>
	public LayerMask mask;

	void Start(){
		// Stored before anything else, while Player_Speed still holds the inspector value.
		PlayerSpeedBefore = Player_Speed;
		// Set Char Controller
		if(GetComponent<CharacterController>()){
			controller = GetComponent<CharacterController>();
		}else{
			controller = gameObject.AddComponent<CharacterController>();
		}
		// Find Camera
		if(!PhotonNetwork.connected){
			// Offline, a camera already under the player is used as is. Otherwise the scene's
			// MainCamera-tagged object is renamed, reparented and posed, and an error is logged if
			// none exists.
			if(transform.childCount>0 && transform.FindChild("MainCamera")){
				myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
			}else{
				if(GameObject.FindWithTag("MainCamera") != null){
					// The rename happens before the FindChild calls below, which look the camera
					// up by that exact name.
					GameObject.FindWithTag("MainCamera").transform.name = "MainCamera";
					GameObject.FindWithTag("MainCamera").transform.parent = transform;
					myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
					myCam.transform.localPosition =  Camera_Transform.CamPosition;
					myCam.transform.localRotation = Camera_Transform.CamRotation;
				}else{
					Debug.LogError("Main Camera object is missing... Please create a new camera object with tag Main Camera.");
				}
			}
		}else{
			// Online there is no fallback: the player prefab must already contain a child named
			// MainCamera, or this line throws.
			myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
			myCam.transform.localPosition =  Camera_Transform.CamPosition;
			myCam.transform.localRotation = Camera_Transform.CamRotation;
			// The glove anchor is taken as the camera's first child, so child order in the prefab
			// matters.
			myGlovePosition = myCam.transform.GetChild(0).gameObject;
			// Every online UI reference is found by exact name under the object named "Canvas"; a
			// missing or renamed widget throws here and stops the rest of Start.
			UI_ObjectInfo = GameObject.Find("Canvas").transform.FindChild("InfoObject").GetComponent<Text>();
			UI_MENU = GameObject.Find("Canvas").transform.FindChild("P_MENU").gameObject;
			UI_MENU.transform.GetChild(0).FindChild("Resume").GetComponent<Button>().onClick.AddListener(()=> {_MENU_Resume(); } );
			UI_MENU.transform.GetChild(0).FindChild("Disconnect").GetComponent<Button>().onClick.AddListener(()=> {_MENU_BackToMenu(); } );
			UI_MENU.transform.GetChild(0).FindChild("QuitToDeskop").GetComponent<Button>().onClick.AddListener(()=> {_MENU_Quit(); } );
			GameObject.Find("Canvas").transform.FindChild("_CREATIONS").FindChild("Close").GetComponent<Button>().onClick.AddListener(()=> {DISABLE_CREATIONS(); } );
			_MyCreations = GameObject.Find("Canvas").transform.FindChild("_CREATIONS").gameObject;
			_Cheats_InputField = GameObject.Find("Canvas").transform.FindChild("Cheats").gameObject;
			// Announces the join to every client through an RPC on the chat object's PhotonView.
			GameObject.Find("Canvas").transform.FindChild("CHAT").GetComponent<PhotonView>().RPC ("GetServerMessage", PhotonTargets.All, "Player <color=cyan>"+PhotonNetwork.playerName + "</color> has been connected!");
			_TASKS_UI_Panel = GameObject.Find("Canvas").transform.FindChild("TASKS").gameObject;
			_TASKS_UI_Items = _TASKS_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").gameObject;
			_TASKS_Completed = GameObject.Find("Canvas").transform.FindChild("TASK_Completed").gameObject;
			_UTILITIES_UI_Panel = GameObject.Find("Canvas").transform.FindChild("UTILITIES").gameObject;
			// Each utility button passes a fixed prefab name to _ITEM_CLICKED; ITEM_1 to ITEM_5
			// map to Radio, Hammer, Gun, Ship and MyFriend.
			_UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_1").FindChild("ITEM").GetComponent<Button>().onClick.AddListener(()=> {_ITEM_CLICKED("Radio"); } );
			_UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_2").FindChild("ITEM").GetComponent<Button>().onClick.AddListener(()=> {_ITEM_CLICKED("Hammer"); } );
			_UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_3").FindChild("ITEM").GetComponent<Button>().onClick.AddListener(()=> {_ITEM_CLICKED("Gun"); } );
			_UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_4").FindChild("ITEM").GetComponent<Button>().onClick.AddListener(()=> {_ITEM_CLICKED("Ship"); } );
			_UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_5").FindChild("ITEM").GetComponent<Button>().onClick.AddListener(()=> {_ITEM_CLICKED("MyFriend"); } );
			_UTILITIES_UI_Item1 = _UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_1").gameObject;
			_UTILITIES_UI_Item2 = _UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_2").gameObject;
			_UTILITIES_UI_Item3 = _UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_3").gameObject;
			_UTILITIES_UI_Item4 = _UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_4").gameObject;
			_UTILITIES_UI_Item5 = _UTILITIES_UI_Panel.transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("ITEM_5").gameObject;
			// Panels start hidden, and the credits start position is read only after the credits
			// object is found.
			_TASKS_UI_Panel.SetActive (false);
			_CREDITS = GameObject.Find("Canvas").transform.FindChild("Credits").gameObject;
			_CREDITS_Enabled = false;
			_CREDITS_Camera.SetActive (false);
			_CREDITS.SetActive (false);
			credits_FirstPosition = _CREDITS.transform.position;
		}
		// The glove is detached into world space so the lerps at the end of Update can make it lag
		// behind its anchor.
		myGlove = transform.FindChild("Glove").gameObject;
		myGlove.transform.parent = null;
		// Offline, UI_MENU must come from the inspector, because only the online branch looks it
		// up.
		UI_MENU.SetActive(false);
	}

	/// <summary>
	/// Spawns a utility through PhotonNetwork.Instantiate, so a prefab with that name must be
	/// loadable by Photon. The first use of any item awards TASK_9 and 40 levels. Clearing the UI
	/// selection reopens the input gates in Update that require no focused element. Radio and
	/// Hammer appear 1.5 units ahead of the camera, Gun does the same under a marker name, Ship and
	/// MyFriend keep a single instance each.
	/// </summary>
	public void _ITEM_CLICKED(string ItemName){
		if (PlayerPrefs.GetString("TASK_9") != "Completed") {
			_TASK_Completed_Void (40, "TASK_9");
		}
		EventSystem.current.SetSelectedGameObject(null);
		// Every name other than the three special ones falls into this generic drop in front of
		// the camera.
		if (ItemName != "Ship" && ItemName != "MyFriend" && ItemName != "Gun") {
			GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, myCam.transform.position + myCam.transform.forward * 1.5f, Quaternion.identity, 0);
			_ITEM_DROP.tag = "Untagged";
		}
		if (ItemName == "Ship") {
			// The "_Ship" tag is how the single ship is found, both here and in _DESTROY_MyShip.
			if (GameObject.FindWithTag ("_Ship") == null) {
				GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, GameObject.Find ("ENVIRO_SPAWN_Ship").transform.position + Vector3.up * 40, Quaternion.identity, 0);
				_ITEM_DROP.tag = "_Ship";
				// The player is moved onto the new ship, which appears 40 units above the
				// ENVIRO_SPAWN_Ship object.
				transform.position = GameObject.FindWithTag ("_Ship").transform.position;
			} else {
				PhotonNetwork.Destroy (GameObject.FindWithTag ("_Ship"));
				GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, GameObject.Find ("ENVIRO_SPAWN_Ship").transform.position + Vector3.up * 40, Quaternion.identity, 0);
				_ITEM_DROP.tag = "_Ship";
				transform.position = _ITEM_DROP.transform.position;
			}
		}
		if (ItemName == "MyFriend") {
			if (MyFriend == null) {
				// The follower appears 2 units ahead of the player and 2 units up.
				GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, transform.position + transform.forward * 2 + transform.up * 2, Quaternion.identity, 0);
				MyFriend = _ITEM_DROP;
			} else {
				PhotonNetwork.Destroy (MyFriend);
				GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, transform.position + transform.forward * 2 + transform.up * 2, Quaternion.identity, 0);
				MyFriend = _ITEM_DROP;
			}
		}
		if (ItemName == "Gun") {
			GameObject _ITEM_DROP = PhotonNetwork.Instantiate (ItemName, myCam.transform.position + myCam.transform.forward * 1.5f, Quaternion.identity, 0);
			_ITEM_DROP.tag = "Untagged";
			// ObjectInteraction compares against this exact name to fire bullets instead of
			// throwing the held object.
			_ITEM_DROP.name = "Gun_EDDP_HAARPPP";
		}
	}

	/// <summary>
	/// Repeats only the controller and camera setup from Start; UI references, listeners and the
	/// glove are left as they are.
	/// </summary>
	public void ResetReq(){
		if(GetComponent<CharacterController>()){
			controller = GetComponent<CharacterController>();
		}else{
			controller = gameObject.AddComponent<CharacterController>();
		}
		// Find Camera
		if(!PhotonNetwork.connected){
			if(transform.childCount>0 && transform.FindChild("MainCamera")){
				myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
			}else{
				if(GameObject.FindWithTag("MainCamera") != null){
					GameObject.FindWithTag("MainCamera").transform.name = "MainCamera";
					GameObject.FindWithTag("MainCamera").transform.parent = transform;
					myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
					myCam.transform.localPosition =  Camera_Transform.CamPosition;
					myCam.transform.localRotation = Camera_Transform.CamRotation;
				}else{
					Debug.LogError("Main Camera object is missing... Please create a new camera object with tag Main Camera.");
				}
			}
		}else{
			myCam = transform.FindChild("MainCamera").GetComponent<Camera>();
			myCam.transform.localPosition =  Camera_Transform.CamPosition;
			myCam.transform.localRotation = Camera_Transform.CamRotation;
		}
	}

	public void _MENU_Resume(){
		menu_enabled = false;
		UI_MENU.SetActive(false);
	}

	/// <summary>
	/// Online, the leave message is sent before the view ID is freed and this owner's objects are
	/// destroyed. Only then does it disconnect and reload the current scene. Offline, it calls the
	/// AutoFadeAlternative component on the main camera instead.
	/// </summary>
	public void _MENU_BackToMenu(){
		if(PhotonNetwork.connected){
			UI_MENU.SetActive(false);
			GameObject.Find("Canvas").transform.FindChild("CHAT").GetComponent<PhotonView>().RPC ("DisconnectedMessage", PhotonTargets.All, "Player <color=red>"+PhotonNetwork.playerName + "</color> has been disconnected!");
			PhotonNetwork.UnAllocateViewID(GetComponent<PhotonView>().viewID);
			PhotonNetwork.DestroyPlayerObjects(GetComponent<PhotonView>().ownerId);
			PhotonNetwork.Destroy(GetComponent<PhotonView>());
			PhotonNetwork.Disconnect();
			Application.LoadLevel(Application.loadedLevel);
		}else{
			Camera.main.GetComponent<AutoFadeAlternative>().Generate_DefaultSpeed(1);
		}
	}

	/// <summary>
	/// Runs the same network teardown as _MENU_BackToMenu when connected, then quits the
	/// application either way.
	/// </summary>
	public void _MENU_Quit(){
		if(PhotonNetwork.connected){
			GameObject.Find("Canvas").transform.FindChild("CHAT").GetComponent<PhotonView>().RPC ("DisconnectedMessage", PhotonTargets.All, "Player <color=red>"+PhotonNetwork.playerName + "</color> has been disconnected!");
			PhotonNetwork.UnAllocateViewID(GetComponent<PhotonView>().viewID);
			PhotonNetwork.DestroyPlayerObjects(GetComponent<PhotonView>().ownerId);
			PhotonNetwork.Destroy(GetComponent<PhotonView>());
			PhotonNetwork.Disconnect();
		}
		Application.Quit();
	}

	/// <summary>
	/// Reverses the G or Tab key. Update no longer runs while the component is disabled, so the
	/// Close button wired in Start must call this.
	/// </summary>
	public void DISABLE_CREATIONS(){
		enabled = true;
		Creations_Enabled = false;
		_MyCreations.SetActive (false);
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Rebuilds the player list text each physics step: cleared, then a header and one name per
	/// line. With two players A and B it reads "Connected Players [2] \nA\nB\n".
	/// </summary>
	void FixedUpdate(){
		if(PhotonNetwork.connected){
			UI_MENU.transform.GetChild(0).FindChild("Players").GetComponent<Text>().text = string.Empty;
			if(PhotonNetwork.room.playerCount > 0){
				UI_MENU.transform.GetChild(0).FindChild("Players").GetComponent<Text>().text = "Connected Players ["+PhotonNetwork.room.playerCount+"] \n";
				foreach(PhotonPlayer _Player in PhotonNetwork.playerList){
					UI_MENU.transform.GetChild(0).FindChild("Players").GetComponent<Text>().text += _Player.name + System.Environment.NewLine;
				}
			}
		}
	}

	/// <summary>
	/// Destroys the first object found with the "_Ship" tag, whichever player spawned it.
	/// </summary>
	public void _DESTROY_MyShip(){
		if (GameObject.FindWithTag ("_Ship") != null) {
			PhotonNetwork.Destroy (GameObject.FindWithTag ("_Ship"));
		}
	}

	void Update(){
		// Walking runs only when no UI element has focus, no ship is being ridden and the credits
		// are not playing.
		if(controller != null && EventSystem.current.currentSelectedGameObject == null && _MY_SHIPTOControl == null && _CREDITS_Enabled == false){
			// On the ground the velocity is rebuilt from input in local space; Space sets an
			// upward speed of 5 outside god mode.
			if(controller.isGrounded){
				direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				direction *= Player_Speed;
				direction = transform.TransformDirection(direction);

				if(Input.GetKey(KeyCode.Space) && !ImGod){
					direction.y = 5;
				}else if(Input.GetKey(KeyCode.Space) && ImGod){
					direction.y += Player_Speed;
				}else if(Input.GetKey(KeyCode.LeftControl) && ImGod){
					direction.y -= Player_Speed;
				}

			}else if(ImGod){
				direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				direction *= Player_Speed;
				direction = transform.TransformDirection(direction);
				if(Input.GetKey(KeyCode.Space) && !ImGod){
					direction.y = 5;
				}else if(Input.GetKey(KeyCode.Space) && ImGod){
					direction.y += Player_Speed;
				}else if(Input.GetKey(KeyCode.LeftControl) && ImGod){
					direction.y -= Player_Speed;
				}
			}
			if(!ImGod){
				// Gravity accumulates on the stored velocity: a jump at 5 with gravity 15 peaks
				// after about a third of a second.
				direction.y -= Gravity * Time.deltaTime;
			}
			// Move takes a displacement rather than a velocity, hence the multiplication by
			// deltaTime.
			controller.Move(direction * Time.deltaTime);
		}
		if(PhotonNetwork.connected){
			if(_CREDITS_Enabled){
				// The credits rise 0.8 units each frame, so their scroll speed follows the frame
				// rate.
				_CREDITS.transform.position += Vector3.up * 0.8f;
			}
			if(_MY_SHIPTOControl != null){
				// Move Myself with the ship
				transform.parent = _MY_SHIPTOControl.transform;
				// The CharacterController is turned off while riding so it does not fight the
				// ship's motion carried through the parent.
				GetComponent<CharacterController>().enabled = false;
				// Controll the ship
				if(Input.GetAxis("VerticalC") > 0 || Input.GetAxis("VerticalC") < 0){
					// Thrust is added only while speed is below 5; VelocityChange ignores the
					// ship's mass. Steering turns 0.3 degrees per frame at full HorizontalC.
					if(_MY_SHIPTOControl.GetComponent<Rigidbody>().velocity.magnitude < 5){
						_MY_SHIPTOControl.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * Input.GetAxis("VerticalC")*2, ForceMode.VelocityChange);
					}
					_MY_SHIPTOControl.transform.Rotate(0, Input.GetAxis("HorizontalC")*0.3f, 0, Space.World);
				}else if(Input.GetAxis("VerticalC") == 0){
					_MY_SHIPTOControl.transform.Rotate(0, Input.GetAxis("HorizontalC")*0.3f, 0, Space.World);
				}
				
				// Releasing only clears the reference; on the next frame the else branch unparents
				// the player and re-enables the controller.
				if(Input.GetMouseButtonDown(2)){
					_MY_SHIPTOControl = null;
				}
			}else{
				// The root's name differs from this object's name only while the player is still
				// parented, here to the ship.
				if(transform.root.name != transform.name ){
					GetComponent<CharacterController>().enabled = true;
					transform.parent = null;
				}
			}
			if(MyFriend != null){
				// The follower turns toward the player on the horizontal plane, covering 20% of
				// the turn per frame. It walks 0.06 units per frame while more than 2 units away,
				// picking animations by clip name.
				MyFriend.transform.rotation = Quaternion.Lerp(MyFriend.transform.rotation, Quaternion.LookRotation (new Vector3(transform.position.x, 0, transform.position.z) - new Vector3(MyFriend.transform.position.x, 0, MyFriend.transform.position.z)), 0.2f);
				if(Vector3.Distance(MyFriend.transform.position, transform.position) > 2){
					MyFriend.transform.position += MyFriend.transform.forward * 0.06f;
					MyFriend.GetComponent<Animation>().CrossFade("Run_Elve");
				}else{
					MyFriend.GetComponent<Animation>().CrossFade("Neutral_Elve");
				}
				// Destroy Friendcommand
				if(Input.GetKeyDown(KeyCode.Delete)){
					PhotonNetwork.Destroy(MyFriend);
					MyFriend = null;
				}
			}
		}
		// ImGod Cheat
		if(ImGod && PhotonNetwork.connected && PlayerPrefs.GetString("TASK_12") != "Completed"){
			// Awards TASK_12 and 250 levels on the first frame god mode is active while online.
			_TASK_Completed_Void(250,"TASK_12");
		}

		// God mode is reapplied every frame: speed 20, footsteps off, glove hidden. Right click
		// destroys the root of any "Finish"-tagged object under the crosshair, and holding R spins
		// it 2 degrees per frame.
		if(ImGod){
			Player_Speed = 20;
			GetComponent<AudioSource>().enabled = false;
			myGlove.SetActive(false);
			if(PhotonNetwork.connected){
				if(Input.GetMouseButtonDown(1)){
					Ray _MyRay = new Ray(myCam.transform.position, myCam.transform.forward);
					RaycastHit _Mysee;
					if(Physics.Raycast(_MyRay, out _Mysee, Mathf.Infinity)){
						if(_Mysee.transform.root.tag == "Finish"){
							PhotonNetwork.Destroy(_Mysee.transform.root.gameObject);
						}
					}
				}
				if(Input.GetKey(KeyCode.R)){
					Ray _MyRay = new Ray(myCam.transform.position, myCam.transform.forward);
					RaycastHit _Mysee;
					if(Physics.Raycast(_MyRay, out _Mysee, Mathf.Infinity)){
						if(_Mysee.transform.root.tag == "Finish"){
							_Mysee.transform.root.Rotate(0,2,0, Space.World);
						}
					}
				}
				// Number-key spawning is skipped while a UI field has focus, so typing in chat
				// does not spawn objects; Alpha6 has no binding.
				if(EventSystem.current.currentSelectedGameObject == null){
					if(Input.GetKeyDown(KeyCode.Alpha1)){
						_GODMODE_SPAWN ("House");
					}
					if(Input.GetKeyDown(KeyCode.Alpha2)){
						_GODMODE_SPAWN ("House2");
					}
					if(Input.GetKeyDown(KeyCode.Alpha3)){
						_GODMODE_SPAWN ("Light");
					}
					if(Input.GetKeyDown(KeyCode.Alpha4)){
						_GODMODE_SPAWN ("Bench");
					}
					if(Input.GetKeyDown(KeyCode.Alpha5)){
						_GODMODE_SPAWN ("Trash");
					}
					if(Input.GetKeyDown(KeyCode.Alpha7)){
						_GODMODE_SPAWN ("Santa_Neutral");
					}
					if(Input.GetKeyDown(KeyCode.Alpha8)){
						_GODMODE_SPAWN ("Santa_Sleep");
					}
					if(Input.GetKeyDown(KeyCode.Alpha9)){
						_GODMODE_SPAWN ("Santa_Crouch");
					}
					if(Input.GetKeyDown(KeyCode.Alpha0)){
						_GODMODE_SPAWN ("Elve_Dance");
					}
					if(Input.GetKeyDown(KeyCode.Backspace)){
						_GODMODE_SPAWN ("Elve_Sit");
					}
				}
			}
		}else{
			// Outside god mode the footstep audio plays only while a movement axis is non-zero.
			Player_Speed = PlayerSpeedBefore;
			myGlove.SetActive(true);
			if(Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Vertical") < 0){
				GetComponent<AudioSource>().enabled = true;
			}else{
				GetComponent<AudioSource>().enabled = false;
			}
		}

		if(_CREDITS_Enabled){
			// This runs after the footstep branch, so the credits mute wins even when movement
			// keys are held.
			GetComponent<AudioSource>().enabled = false;
		}
        if (Input.GetKeyDown(KeyCode.T) && EventSystem.current.currentSelectedGameObject == null)
        {
            GameObject.Find("Canvas").transform.FindChild("CHAT").FindChild("ChatEntry").GetComponent<InputField>().ActivateInputField();
        }

		// Escape only opens the menu here; the Resume button closes it, and in __TASKS_ENGINE the
		// same press also stops the credits.
		if(Input.GetKeyDown(KeyCode.Escape)){
			UI_MENU.SetActive(true);
			menu_enabled = true;
		}
		if(Input.GetKeyDown(KeyCode.G) || Input.GetKeyDown(KeyCode.Tab)){
			if (EventSystem.current.currentSelectedGameObject == null) {
				Creations_Enabled = true;
				// The cursor code below still runs in this frame and, seeing Creations_Enabled,
				// frees the cursor before Update stops.
				enabled = false;
				myCam.GetComponent<Save_Load_System> ()._GET_CREATIONS (_MyCreations, _MyCreations_ContentPrefab.gameObject, _MyCreations_ButtonPrefab);
			}
		}

		if(!PhotonNetwork.connected){
			// Offline, the toy editor on the camera is re-enabled every frame, and its IN_EDITOR_
			// flag also frees the cursor.
			myCam.GetComponent<_Toy_Editing_Controller>().enabled = true;
			if(myCam.GetComponent<_Toy_Editing_Controller>().IN_EDITOR_ || menu_enabled || Creations_Enabled){
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}else{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
			}

		}else{
			// Online, the cursor is also freed while any UI element has focus or the utilities
			// panel is open.
			if(menu_enabled || EventSystem.current.currentSelectedGameObject != null || Creations_Enabled || EnableDisable_Utilities){
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}else{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
			}
			__TASKS_ENGINE();
		}
		// Glove Animation
		if(!throwing){
			if(Input.GetMouseButton(0)){
				Stance = _Stance.Hold;
			}else{
				Stance = _Stance.Idle;
			}
		}
		// All three clips must be assigned or no crossfade runs. The Throw stance has no case here
		// because ObjectInteraction plays that clip directly.
		if(Anim_Idle != null && Anim_Idle_Holding != null && Anim_Throw != null){
			switch(Stance){
			case _Stance.Idle:
				myGlove.transform.GetComponent<Animation>().CrossFade(Anim_Idle.name);
				break;
			}
			if(Stance == _Stance.Hold){
				myGlove.transform.GetComponent<Animation>().CrossFade(Anim_Idle_Holding.name);
			}
		}
		// The glove closes 40% of the position gap and 9% of the rotation gap each frame, so it
		// lags behind the camera.
		myGlove.transform.position = Vector3.Lerp(myGlove.transform.position, myGlovePosition.transform.position, 0.4f);
		myGlove.transform.rotation = Quaternion.Lerp(myGlove.transform.rotation, myGlovePosition.transform.rotation, 0.09f);

		// The camera turns before the interaction raycast, and HoldingObject runs last, so both
		// use this frame's aim and a new grab moves at once.
		CamRot();
		ObjectInteraction();

		if(KeepingObject){
			HoldingObject();
		}
	}

	/// <summary>
	/// Re-applies kinematic and no-gravity every frame so physics does not pull the object away. It
	/// moves halfway to the holder each frame (1 unit away, then 0.5, then 0.25) while its rotation
	/// snaps. The held object must have a Rigidbody.
	/// </summary>
	void HoldingObject(){
		if(myHolder != null && KeepingObject_Object != null){
			KeepingObject_Object.GetComponent<Rigidbody>().isKinematic = true;			
			KeepingObject_Object.GetComponent<Rigidbody>().useGravity = false;
			KeepingObject_Object.transform.position = Vector3.Lerp(KeepingObject_Object.transform.position, myHolder.transform.position, 0.5f);
			KeepingObject_Object.transform.rotation = myHolder.transform.rotation;
		}
	}
		
	/// <summary>
	/// Restarts the credits 1.5 units above their start, shows the credits and their camera, and
	/// closes the menu, task and utility panels. It then plays the camera animation. With enableGUI
	/// true the credits panel is hidden again at once, leaving only the camera animation.
	/// </summary>
	public void _CREDITS_ENABLED(bool enableGUI){
		_CREDITS.transform.position = credits_FirstPosition + Vector3.up * 1.5f;
		_CREDITS_Enabled = true;
		_CREDITS.SetActive (true);
		_CREDITS_Camera.SetActive (true);
		menu_enabled = false;
		UI_MENU.SetActive (false);
		_TASKS_UI_Panel.SetActive (false);
		EnableDisable_Tasks = false;
		EnableDisable_Utilities = false;
		_UTILITIES_UI_Panel.SetActive (false);
		_CREDITS_Camera.GetComponent<Animation>().Play ();
		if (enableGUI) {
			_CREDITS.SetActive (false);
		}
	}

	/// <summary>
	/// Works only in god mode while online: a ray from the camera against the mask layers, at any
	/// distance, places the prefab at the hit point. The "Finish" tag it gets is what the god-mode
	/// right click and R key act on.
	/// </summary>
	public void _GODMODE_SPAWN(string _ItemTypeName){
		if (ImGod && PhotonNetwork.connected) {
			Ray _MyRay = new Ray(myCam.transform.position, myCam.transform.forward);
			RaycastHit _Mysee;
			if(Physics.Raycast(_MyRay, out _Mysee, Mathf.Infinity, mask) && _Mysee.collider){
				GameObject _SPAWN =  PhotonNetwork.Instantiate (_ItemTypeName, _Mysee.point, Quaternion.identity, 0);
				_SPAWN.tag = "Finish";
			}
		}
	}

	/// <summary>
	/// Adds Level_Addon to the stored LEVEL, marks the task key "Completed" and plays the
	/// completion animation and sound. Callers check the key first, so each task pays out once.
	/// My_TASKS is refreshed only in __TASKS_ENGINE, so the task just marked is not counted until a
	/// later call.
	/// </summary>
	public void _TASK_Completed_Void(int Level_Addon, string TASK_Type){
		completedTasks = 0;
		int _GET_Level = PlayerPrefs.GetInt ("LEVEL");
		_GET_Level += Level_Addon;
		PlayerPrefs.SetInt ("LEVEL", _GET_Level);
		PlayerPrefs.SetString (TASK_Type, "Completed");
		_TASKS_Completed.GetComponent<Animation> ().Play ();
		_TASKS_Completed.GetComponent<AudioSource> ().Play ();
		foreach (bool _TaskDone in My_TASKS) {
			if (_TaskDone == true) {
				completedTasks += 1;
			}
		}
		// Credits play once when the count reaches Length - 1: with 12 entries, 11 completed tasks
		// are enough. The "CREDITS" key blocks a repeat.
		if(completedTasks >= My_TASKS.Length-1 && PlayerPrefs.GetString ("CREDITS") != "OK"){
			_CREDITS_ENABLED (false);
			PlayerPrefs.SetString ("CREDITS", "OK");
		}
	}

	/// <summary>
	/// Reset and recounted inside _TASK_Completed_Void on each call.
	/// </summary>
	int completedTasks;

	/// <summary>
	/// Runs every frame, online only.
	/// </summary>
	void __TASKS_ENGINE(){
		_TASKS_UI_Panel.transform.FindChild ("LEVEL").GetComponent<Text> ().text = "Level: "+ PlayerPrefs.GetInt ("LEVEL");
		// Escape also opens the pause menu earlier in the same frame, so stopping the credits this
		// way leaves the menu open.
		if (_CREDITS_Enabled && Input.GetKeyDown (KeyCode.Escape)) {
			_CREDITS.SetActive (false);
			_CREDITS_Camera.SetActive (false);
			_CREDITS_Enabled = false;
		}
		// Level Requirement
		if (PlayerPrefs.GetInt ("LEVEL") > 9) {
			// Each "Raycaster" stays active until the level exceeds 9, 50, 100, 300 or 400 in
			// turn. At level 60, only items 1 and 2 have theirs hidden.
			_UTILITIES_UI_Item1.transform.FindChild ("Raycaster").gameObject.SetActive(false);
		} else {
			_UTILITIES_UI_Item1.transform.FindChild ("Raycaster").gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("LEVEL") > 50) {
			_UTILITIES_UI_Item2.transform.FindChild ("Raycaster").gameObject.SetActive(false);
		} else {
			_UTILITIES_UI_Item2.transform.FindChild ("Raycaster").gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("LEVEL") > 100) {
			_UTILITIES_UI_Item3.transform.FindChild ("Raycaster").gameObject.SetActive(false);
		} else {
			_UTILITIES_UI_Item3.transform.FindChild ("Raycaster").gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("LEVEL") > 300) {
			_UTILITIES_UI_Item4.transform.FindChild ("Raycaster").gameObject.SetActive(false);
		} else {
			_UTILITIES_UI_Item4.transform.FindChild ("Raycaster").gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("LEVEL") > 400) {
			_UTILITIES_UI_Item5.transform.FindChild ("Raycaster").gameObject.SetActive(false);
		} else {
			_UTILITIES_UI_Item5.transform.FindChild ("Raycaster").gameObject.SetActive(true);
		}
		// Tasks
		if (Input.GetKeyDown (KeyCode.P) && EventSystem.current.currentSelectedGameObject == null) {
			// P toggles the tasks panel and L the utilities panel; both keys are ignored while a
			// UI element has focus.
			EnableDisable_Tasks = !EnableDisable_Tasks;
			if (EnableDisable_Tasks) {
				_TASKS_UI_Panel.SetActive (true);
			} else {
				_TASKS_UI_Panel.SetActive (false);
			}
		}
		if (Input.GetKeyDown (KeyCode.L) && EventSystem.current.currentSelectedGameObject == null) {
			EnableDisable_Utilities = !EnableDisable_Utilities;
			if (EnableDisable_Utilities) {
				_UTILITIES_UI_Panel.SetActive (true);
			} else {
				_UTILITIES_UI_Panel.SetActive (false);
			}
		}

		// Cheats
		if (Input.GetKey (KeyCode.LeftControl) && Input.GetKeyDown (KeyCode.M) && EventSystem.current.currentSelectedGameObject == null) {
			// Left Control held with M pressed toggles the cheat input field.
			EnableDisable_Cheats = !EnableDisable_Cheats;
			if (EnableDisable_Cheats) {
				_Cheats_InputField.SetActive (true);
			} else {
				_Cheats_InputField.SetActive (false);
			}
		}
		// EXE
		if (EnableDisable_Cheats && Input.GetKeyDown (KeyCode.Return)) {
			// Enter runs the field's text; the field is cleared whether or not anything was typed.
			string _InputArgs = _Cheats_InputField.GetComponent<InputField> ().text;
			if (!string.IsNullOrEmpty (_InputArgs)) {
				// The first command starting with "/" awards TASK_10; the input is known to be
				// non-empty, so Substring(0, 1) is in range.
				if (_InputArgs.Substring (0, 1) == "/" && PlayerPrefs.GetString ("TASK_10") != "Completed") {
					_TASK_Completed_Void (25, "TASK_10");
				}

				// Location Teleport
				if (_InputArgs == "/Teleport_A") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj980").transform.position;
				} else if (_InputArgs == "/Teleport_B") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj981").transform.position;
				} else if (_InputArgs == "/Teleport_C") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj982").transform.position;
				} else if (_InputArgs == "/Teleport_D") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj983").transform.position;
				} else if (_InputArgs == "/Teleport_E") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj984").transform.position;
				} else if (_InputArgs == "/Teleport_Special") {
					transform.position = GameObject.Find ("ENVIRO_SPAWN_Obj985").transform.position;
				} else if (_InputArgs == "/Clear_Data") {
					PlayerPrefs.DeleteAll ();
				} else if (_InputArgs == "/GodMode") {
					ImGod = !ImGod;
				} else if (_InputArgs == "/Spawn_House") {
					_GODMODE_SPAWN ("House");
				} else if (_InputArgs == "/Spawn_House2") {
					_GODMODE_SPAWN ("House2");
				} else if (_InputArgs == "/Spawn_Light") {
					_GODMODE_SPAWN ("Light");
				} else if (_InputArgs == "/Spawn_Bench") {
					_GODMODE_SPAWN ("Bench");
				} else if (_InputArgs == "/Spawn_Trash") {
					_GODMODE_SPAWN ("Trash");
				} else if (_InputArgs.Length > 6 &&_InputArgs.Substring (0, 6) == "/Spawp") {
					if (PhotonView.Find (int.Parse (_InputArgs.Substring (6, _InputArgs.Length - 6))) != null) {
						transform.position = PhotonView.Find (int.Parse (_InputArgs.Substring (6, _InputArgs.Length - 6))).transform.position + Vector3.up * 2;
					}
				} else if (_InputArgs == "/P_ID") {
					// Lists the name, view ID and owner ID of every PhotonView carrying a
					// Player_Controller into the first chat text.
					foreach (PhotonView _View in FindObjectsOfType(typeof(PhotonView))) {						
						if (_View.GetComponent<Player_Controller> ()) {
							GameObject.Find ("Canvas").transform.FindChild ("CHAT").FindChild ("Content").GetChild (0).GetComponent<Text> ().text += System.Environment.NewLine + "<size=10>--" + _View.name + " = [ID]" + _View.viewID + ", [OID] " + _View.ownerId + "</size>";
						}
					}
				} else if (_InputArgs == "/AddLevel") {
					// Adds 100 to the stored level; the unlock thresholds are re-read on the next
					// frame.
					int _GET_Level = PlayerPrefs.GetInt ("LEVEL");
					_GET_Level += 100;
					PlayerPrefs.SetInt ("LEVEL", _GET_Level);
				} else if (_InputArgs.Length > 6 && _InputArgs.Substring (0, 6) == "/Destp") {
					// The digits after "/Destp" are parsed as a player ID and passed to
					// PhotonNetwork.CloseConnection.
					PhotonNetwork.CloseConnection(PhotonPlayer.Find(int.Parse (_InputArgs.Substring (6, _InputArgs.Length - 6))));
				} else if (_InputArgs == "/Clear_Chat") {
					GameObject.Find ("Canvas").transform.FindChild ("CHAT").FindChild ("Content").GetChild (0).GetComponent<Text> ().text = string.Empty;
				} else if (_InputArgs == "/Greeting") {
					GameObject.Find ("Canvas").transform.FindChild ("CHAT").FindChild ("Content").GetChild (0).GetComponent<Text> ().text += System.Environment.NewLine + "<size=10>Hohoho! Welcome player, this is Sam, creator of the game. Thank you for playing. I hope you enjoyed the game and I wish you happy merry christmas 2016 and happy new year 2017!Don't forget to check my latest news and share Silent Santa 3. Thanks!!! Cheers.</size>";
				} else if (_InputArgs == "/Time") {
					GameObject.Find ("Canvas").transform.FindChild ("CHAT").FindChild ("Content").GetChild (0).GetComponent<Text> ().text += System.Environment.NewLine + "<size=10>" + System.DateTime.Now.ToString () + "</size>";
				} else if (_InputArgs == "/Credits") {
					_CREDITS_ENABLED (false);
				} else if (_InputArgs == "/CreditsNOGUI") {
					_CREDITS_ENABLED (true);
				} else if (_InputArgs == "/CHON") {		
					// Writes a help text under Application.dataPath and opens it with the system's
					// default handler; both branches write the same text.
					if (System.IO.File.Exists (Application.dataPath + "/Cheats.txt")) {
						System.IO.File.WriteAllText (Application.dataPath + "/Cheats.txt", "Silent Santa 3 _ CHEATS" + System.Environment.NewLine + System.Environment.NewLine +
						"[To enable cheats, press CTRL and M (you need to see cursor, press ESC to show menu and cursor), to process cheat, press Enter] "+ System.Environment.NewLine +
						"* Don't forget / before you process the cheat *"+ System.Environment.NewLine + System.Environment.NewLine +

						"- Teleport_A [teleport to location A] "+ System.Environment.NewLine +
						"- Teleport_B [teleport to location B] "+ System.Environment.NewLine +
						"- Teleport_C [teleport to location C] "+ System.Environment.NewLine +
						"- Teleport_D [teleport to location D] "+ System.Environment.NewLine +
						"- Teleport_E [teleport to location E] "+ System.Environment.NewLine +
						"- Teleport_Special [teleport to special location] "+ System.Environment.NewLine +
						"- GodMode [switch on/off god mode (godmode movement- WASD, SPACE, CTRL)] "+ System.Environment.NewLine +
						"- Clear_Data [clear all saved tasks, levels and data] "+ System.Environment.NewLine +
						"- Spawn_House [only in godmode- spawn house model 1] "+ System.Environment.NewLine +
						"- Spawn_House2 [only in godmode- spawn house model 2] "+ System.Environment.NewLine +
						"- Spawn_Light [only in godmode- spawn light model 1] "+ System.Environment.NewLine +
						"- Spawn_Trash [only in godmode- spawn trash model 1] "+ System.Environment.NewLine +
						"- Spawn_Bench [only in godmode- spawn bench model 1] "+ System.Environment.NewLine +
						"- Spawp* [spawn to * player OID (to get each player OID, follow the steps below)] "+ System.Environment.NewLine +
						"- P_ID [show all players ID and OID] "+ System.Environment.NewLine +
						"- AddLevel [add level value] "+ System.Environment.NewLine +
						"- Clear_Chat [clear chat field] "+ System.Environment.NewLine +
						"- Greetings [show special greeting] "+ System.Environment.NewLine +
						"- Time [show current time] "+ System.Environment.NewLine +
						"- Credits [show credits with GUI] "+ System.Environment.NewLine +
						"- CreditsNOGUI [show credits without GUI] "+ System.Environment.NewLine +
						"- CHON [show cheats information]"
						);
						System.Diagnostics.Process.Start (Application.dataPath + "/Cheats.txt");
					} else {
						// The FileStream returned by Create is disposed so the file handle is
						// released before WriteAllText opens it.
						System.IO.File.Create (Application.dataPath + "/Cheats.txt").Dispose ();
						System.IO.File.WriteAllText (Application.dataPath + "/Cheats.txt", "Silent Santa 3 _ CHEATS" + System.Environment.NewLine + System.Environment.NewLine +
							"[To enable cheats, press CTRL and M (you need to see cursor, press ESC to show menu and cursor), to process cheat, press Enter] "+ System.Environment.NewLine +
							"* Don't forget / before you process the cheat *"+ System.Environment.NewLine + System.Environment.NewLine +

							"- Teleport_A [teleport to location A] "+ System.Environment.NewLine +
							"- Teleport_B [teleport to location B] "+ System.Environment.NewLine +
							"- Teleport_C [teleport to location C] "+ System.Environment.NewLine +
							"- Teleport_D [teleport to location D] "+ System.Environment.NewLine +
							"- Teleport_E [teleport to location E] "+ System.Environment.NewLine +
							"- Teleport_Special [teleport to special location] "+ System.Environment.NewLine +
							"- GodMode [switch on/off god mode (godmode movement- WASD, SPACE, CTRL)] "+ System.Environment.NewLine +
							"- Clear_Data [clear all saved tasks, levels and data] "+ System.Environment.NewLine +
							"- Spawn_House [only in godmode- spawn house model 1] "+ System.Environment.NewLine +
							"- Spawn_House2 [only in godmode- spawn house model 2] "+ System.Environment.NewLine +
							"- Spawn_Light [only in godmode- spawn light model 1] "+ System.Environment.NewLine +
							"- Spawn_Trash [only in godmode- spawn trash model 1] "+ System.Environment.NewLine +
							"- Spawn_Bench [only in godmode- spawn bench model 1] "+ System.Environment.NewLine +
							"- Spawp* [spawn to * player OID (to get each player OID, follow the steps below)] "+ System.Environment.NewLine +
							"- P_ID [show all players ID and OID] "+ System.Environment.NewLine +
							"- AddLevel [add level value] "+ System.Environment.NewLine +
							"- Clear_Chat [clear chat field] "+ System.Environment.NewLine +
							"- Greetings [show special greeting] "+ System.Environment.NewLine +
							"- Time [show current time] "+ System.Environment.NewLine +
							"- Credits [show credits with GUI] "+ System.Environment.NewLine +
							"- CreditsNOGUI [show credits without GUI] "+ System.Environment.NewLine +
							"- CHON [show cheats information]"
						);
						System.Diagnostics.Process.Start (Application.dataPath + "/Cheats.txt");
					}
				}
				// Any non-empty command, recognised or not, closes the cheat field.
				EnableDisable_Cheats = false;
				_Cheats_InputField.SetActive (false);
			}
			_Cheats_InputField.GetComponent<InputField> ().text = string.Empty;
		}

		// Each key TASK_n sets My_TASKS[n-1] and the "img" checkmark under the item named TASK_n,
		// re-read from PlayerPrefs every frame.
		if (PlayerPrefs.GetString ("TASK_1") == "Completed") {
			My_TASKS [0] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_1").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[0] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_1").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_2") == "Completed") {
			My_TASKS [1] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_2").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[1] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_2").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_3") == "Completed") {
			My_TASKS [2] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_3").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[2] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_3").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_4") == "Completed") {
			My_TASKS [3] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_4").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[3] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_4").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_5") == "Completed") {
			My_TASKS [4] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_5").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[4] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_5").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_6") == "Completed") {
			My_TASKS [5] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_6").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[5] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_6").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_7") == "Completed") {
			My_TASKS [6] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_7").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[6] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_7").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_8") == "Completed") {
			My_TASKS [7] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_8").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[7] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_8").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_9") == "Completed") {
			My_TASKS [8] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_9").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[8] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_9").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_10") == "Completed") {
			My_TASKS [9] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_10").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[9] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_10").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_11") == "Completed") {
			My_TASKS [10] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_11").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[10] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_11").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
		if (PlayerPrefs.GetString ("TASK_12") == "Completed") {
			My_TASKS [11] = true;
			_TASKS_UI_Items.transform.FindChild ("TASK_12").FindChild ("img").GetComponent<Image> ().enabled = true;
		} else {
			My_TASKS[11] = false;
			_TASKS_UI_Items.transform.FindChild ("TASK_12").FindChild ("img").GetComponent<Image> ().enabled = false;
		}
	}

	/// <summary>
	/// Mouse Y adds to pitch and Mouse X to yaw, scaled by Player_RotationSpeed: at speed 10, a
	/// Mouse Y of 0.5 adds 5 degrees. Pitch is clamped to -90..80 on the camera, around -right so
	/// that positive values look up; yaw turns the whole body.
	/// </summary>
	void CamRot(){
		if(!menu_enabled && EventSystem.current.currentSelectedGameObject == null && EnableDisable_Utilities == false){
			LookX += Input.GetAxis("Mouse Y") * Player_RotationSpeed;
			LookY += Input.GetAxis("Mouse X") * Player_RotationSpeed;
			LookX = Mathf.Clamp(LookX, -90, 80);
			Quaternion _getY = Quaternion.AngleAxis(LookX, -Vector3.right);
			Quaternion _getX = Quaternion.AngleAxis(LookY, Vector3.up);
			myCam.transform.localRotation = myrot * _getY;
			transform.localRotation = myrot * _getX;
		}
	}

	/// <summary>
	/// Accumulated look angles in degrees, kept between frames.
	/// </summary>
	float LookX;
	float LookY;
	/// <summary>
	/// Root of the ship being ridden; while it is set, Update skips walking and steers the ship
	/// instead.
	/// </summary>
	GameObject _MY_SHIPTOControl;
	/// <summary>
	/// Handles four states in order of priority: free hands aiming at something within 4 units,
	/// holding an object, controlling a toy, or nothing. Only the first state reads what the ray
	/// hit.
	/// </summary>
	void ObjectInteraction(){
		// Raycast Information
		Ray _MyRay = new Ray(myCam.transform.position, myCam.transform.forward);
		RaycastHit _Mysee;
		// Interactive
		if(Physics.Raycast(_MyRay, out _Mysee, 4) && !KeepingObject && !_Controlling_TOY){
			// Only rigidbodies lighter than 20 can be picked up or controlled; other hits fall
			// through to the wheel check.
			if(_Mysee.collider.GetComponent<Rigidbody>() && _Mysee.collider.GetComponent<Rigidbody>().mass < 20){
				if(Input.GetMouseButtonDown(0)){
					KeepingObject_Object = _Mysee.transform.gameObject;
					KeepingObject = true;
					// The collider is disabled while held so the object neither pushes the player
					// nor blocks the interaction ray.
					KeepingObject_Object.GetComponent<Collider>().enabled = false;
				}
				if(Input.GetMouseButtonDown(2)){
					if(PhotonNetwork.connected){
						// Online, the first middle-click interaction awards TASK_2 and 1 level.
						if(PlayerPrefs.GetString ("TASK_2") != "Completed") {
							_TASK_Completed_Void (1, "TASK_2");
						}
					}
					if(_Mysee.collider.GetComponent<_Functions_Engine>()){
						_Controlling_TOY = true;
						Toy_ = _Mysee.transform.gameObject;
						// Airplane and helicopter toys get a camera child named "CAM", 0.7 forward
						// and 0.8 down, pitched 90 degrees. It renders into the shared texture
						// shown on the hand-held controller's "Viewer".
						if(Toy_.GetComponent<_Functions_Engine>().FunctionType == _Functions_Engine._Type_.AirplaneController){
							GameObject _CAM = new GameObject();
							Camera _CAMERA = _CAM.AddComponent<Camera>();
							_CAMERA.name = "CAM";
							_CAMERA.targetTexture = _CAMERA_RenderTexture;
							_CAMERA.transform.parent = Toy_.transform;
							_CAMERA.transform.position = Vector3.zero;
							_CAMERA.transform.localPosition = Vector3.zero;
							_CAMERA.transform.rotation = Quaternion.identity;
							_CAMERA.transform.localRotation = Quaternion.identity;

							_CAMERA.transform.localPosition += Vector3.forward * 0.7f + -Vector3.up * 0.8f;
							_CAMERA.transform.Rotate(90, 0, 0, Space.Self);
							_CAMERA.nearClipPlane = 0.01f;

							_CAMERA_Material.mainTexture = _CAMERA_RenderTexture;
							// The controller prefab is loaded from Resources under FUNCTIONS,
							// parented to myHolder, scaled to half and tilted. Its collider is
							// removed so it cannot block the ray.
							Controller_ = Instantiate(Resources.Load("FUNCTIONS/ControllerAir"), myHolder.transform) as GameObject;
							Controller_.transform.localPosition = Vector3.zero + Controller_.transform.up * 0.15f;
							Controller_.transform.localRotation = Quaternion.identity;
							Controller_.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
							Controller_.transform.Rotate(-35, 0, 180, Space.Self);
							Controller_.transform.FindChild("Viewer").GetComponent<Renderer>().material = _CAMERA_Material;
							Destroy(Controller_.GetComponent<Collider>());
							Toy_.GetComponent<_Functions_Engine>()._IN_ACITON = true;
						}

						if(Toy_.GetComponent<_Functions_Engine>().FunctionType == _Functions_Engine._Type_.HelicopterController){
							GameObject _CAM = new GameObject();
							Camera _CAMERA = _CAM.AddComponent<Camera>();
							_CAMERA.name = "CAM";
							_CAMERA.targetTexture = _CAMERA_RenderTexture;
							_CAMERA.transform.parent = Toy_.transform;
							_CAMERA.transform.position = Vector3.zero;
							_CAMERA.transform.localPosition = Vector3.zero;
							_CAMERA.transform.rotation = Quaternion.identity;
							_CAMERA.transform.localRotation = Quaternion.identity;

							_CAMERA.transform.localPosition += Vector3.forward * 0.7f + -Vector3.up * 0.8f;
							_CAMERA.transform.Rotate(90, 0, 0, Space.Self);
							_CAMERA.nearClipPlane = 0.01f;

							_CAMERA_Material.mainTexture = _CAMERA_RenderTexture;
							Controller_ = Instantiate(Resources.Load("FUNCTIONS/ControllerHelicopter"), myHolder.transform) as GameObject;
							Controller_.transform.localPosition = Vector3.zero + Controller_.transform.up * 0.15f;
							Controller_.transform.localRotation = Quaternion.identity;
							Controller_.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
							Controller_.transform.Rotate(-35, 0, 180, Space.Self);
							Controller_.transform.FindChild("Viewer").GetComponent<Renderer>().material = _CAMERA_Material;
							Destroy(Controller_.GetComponent<Collider>());
							Toy_.GetComponent<_Functions_Engine>()._IN_ACITON = true;
						}
						// Land and sea toys get only the hand-held controller, with no camera
						// feed.
						if(Toy_.GetComponent<_Functions_Engine>().FunctionType == _Functions_Engine._Type_.LandController){

							Controller_ = Instantiate(Resources.Load("FUNCTIONS/ControllerLand"), myHolder.transform) as GameObject;
							Controller_.transform.localPosition = Vector3.zero + Controller_.transform.up * 0.15f;
							Controller_.transform.localRotation = Quaternion.identity;
							Controller_.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
							Controller_.transform.Rotate(-35, 0, 180, Space.Self);
							Destroy(Controller_.GetComponent<Collider>());
							Toy_.GetComponent<_Functions_Engine>()._IN_ACITON = true;
						}
						if(Toy_.GetComponent<_Functions_Engine>().FunctionType == _Functions_Engine._Type_.SeaController){

							Controller_ = Instantiate(Resources.Load("FUNCTIONS/ControllerSea"), myHolder.transform) as GameObject;
							Controller_.transform.localPosition = Vector3.zero + Controller_.transform.up * 0.15f;
							Controller_.transform.localRotation = Quaternion.identity;
							Controller_.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
							Controller_.transform.Rotate(-35, 0, 180, Space.Self);
							Destroy(Controller_.GetComponent<Collider>());
							Toy_.GetComponent<_Functions_Engine>()._IN_ACITON = true;
						}
					}
				}
				UI_ObjectInfo.enabled = true;
				// Online labels: "Root" objects show their collider name, toys show a control
				// hint, and anything not tagged Root, Respawn or _Wheel is labelled a deletable
				// utility.
				if(PhotonNetwork.connected){
					if(!_Mysee.transform.gameObject.GetComponent<_Functions_Engine>() && _Mysee.transform.gameObject.tag == "Root"){
						
						UI_ObjectInfo.text = _Mysee.collider.name;
					}else if(_Mysee.transform.gameObject.GetComponent<_Functions_Engine>()){
						UI_ObjectInfo.text = _Mysee.collider.name + ", press <color=cyan>Middle Mouse</color> to control";

					}else if(_Mysee.transform.gameObject.tag != "Root" && _Mysee.transform.gameObject.tag != "Respawn" && _Mysee.transform.gameObject.tag != "_Wheel"){
						UI_ObjectInfo.text = "Utility, press <color=red>Delete</color> to destroy utility";
					}
					// Delete removes the networked object unless it is a toy or tagged Root,
					// Respawn, _Wheel or _Ship.
					if(Input.GetKeyDown(KeyCode.Delete) && _Mysee.transform.gameObject.tag != "Root" && _Mysee.transform.gameObject.tag != "Respawn" && !_Mysee.transform.gameObject.GetComponent<_Functions_Engine>() && _Mysee.transform.gameObject.tag != "Root" && _Mysee.transform.gameObject.tag != "_Wheel" && _Mysee.transform.gameObject.tag != "_Ship"){
						PhotonNetwork.Destroy(_Mysee.transform.gameObject);
					}
				}else{
					if(!_Mysee.transform.gameObject.GetComponent<_Functions_Engine>()){
						UI_ObjectInfo.text = _Mysee.collider.name;
					}else{
						UI_ObjectInfo.text = _Mysee.collider.name + ", press <color=cyan>Middle Mouse</color> to control";
					}
				}
			}else if(_Mysee.collider.tag == "_Wheel"){
				if(_MY_SHIPTOControl == null){
					UI_ObjectInfo.enabled = true;
					UI_ObjectInfo.text = "Ship Wheel, press <color=red>Middle Mouse</color> to ride the ship";
				}else{
					UI_ObjectInfo.enabled = true;
					UI_ObjectInfo.text = "Ship Wheel, press <color=red>Middle Mouse</color> to release";
				}
				if(Input.GetMouseButtonDown(2) && transform.parent == null){
					_MY_SHIPTOControl = _Mysee.transform.root.gameObject;
				}
			}else{
				UI_ObjectInfo.enabled = false;
			}
		}else if(KeepingObject){
			UI_ObjectInfo.enabled = false;
			// Carrying lasts while the left button is held; releasing it drops the object with a
			// small push of 50.
			if(Input.GetMouseButtonUp(0)){
				KeepingObject_Object.GetComponent<Rigidbody>().isKinematic = false;
				KeepingObject_Object.GetComponent<Rigidbody>().useGravity = true;
				KeepingObject_Object.GetComponent<Collider>().enabled = true;
				KeepingObject_Object.GetComponent<Rigidbody>().AddForce(myCam.transform.forward * 50);
				KeepingObject_Object = null;
				KeepingObject = false;
			}
			// Right click throws with a force of 1000 and plays the throw clip. EndThrow returns
			// the stance to Idle one second later.
			if(Input.GetMouseButtonDown(1) && KeepingObject_Object.name != "Gun_EDDP_HAARPPP"){
				Stance = _Stance.Throw;
				throwing = true;
				StartCoroutine(EndThrow());
				KeepingObject_Object.GetComponent<Rigidbody>().isKinematic = false;			
				KeepingObject_Object.GetComponent<Rigidbody>().useGravity = true;
				KeepingObject_Object.GetComponent<Collider>().enabled = true;
				KeepingObject_Object.GetComponent<Rigidbody>().AddForce(myCam.transform.forward * 1000);
				myGlove.transform.GetComponent<Animation>().Play(Anim_Throw.name);
				KeepingObject_Object = null;
				KeepingObject = false;
			}else if(Input.GetMouseButtonDown(1) && KeepingObject_Object.name == "Gun_EDDP_HAARPPP"){
				// With the gun marker name, right click instead spawns a networked "Bullet" at the
				// gun's child "P", facing along the camera, and the gun stays held.
				PhotonNetwork.Instantiate("Bullet", KeepingObject_Object.transform.FindChild("P").position, Quaternion.LookRotation(myCam.transform.forward), 0);
			}
		}else if(_Controlling_TOY){
			// A middle click ends control: the toy is deactivated, its "CAM" camera is destroyed
			// if present, and the hand-held controller is removed.
			if(Input.GetMouseButtonDown(2)){
				_Controlling_TOY = false;
				Toy_.GetComponent<_Functions_Engine>()._IN_ACITON = false;
				if(Toy_.transform.FindChild("CAM") != null){
					Destroy(Toy_.transform.FindChild("CAM").gameObject);
				}
				Destroy(Controller_);
				Toy_ = null;
			}
		}else{
			UI_ObjectInfo.enabled = false;
		}

	}

	/// <summary>
	/// Started by a throw; after one second it lets the left button drive the stance again.
	/// </summary>
	IEnumerator EndThrow(){
		yield return new WaitForSeconds(1);
		Stance = _Stance.Idle;
		throwing = false;
		yield return 0;
	}

	public Text _ErrorMessage;
	/// <summary>
	/// Shows the message for four seconds and then hides it; it only runs when started as a
	/// coroutine.
	/// </summary>
	public IEnumerator ErrorMess(string message){
		_ErrorMessage.text = message;
		_ErrorMessage.enabled = true;
		yield return new WaitForSeconds(4f);
		_ErrorMessage.enabled = false;
		yield return 0;
	}

	/// <summary>
	/// Shows the ping when connected online, "Offline Mode" under Photon offline mode, and nothing
	/// when disconnected.
	/// </summary>
	void OnGUI(){
		if(PhotonNetwork.connected && !PhotonNetwork.offlineMode){
			GUI.Label(new Rect(5,0,100,70), "Ping: "+PhotonNetwork.GetPing().ToString());
		}else if(PhotonNetwork.connected && PhotonNetwork.offlineMode){
			GUI.Label(new Rect(5,0,100,70), "Offline Mode");
		}
	}
}
