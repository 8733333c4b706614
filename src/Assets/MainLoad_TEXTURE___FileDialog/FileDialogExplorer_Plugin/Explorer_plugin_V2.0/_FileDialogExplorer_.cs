/*
 * Runs an in-game file browser built from Unity UI. Opening a folder collects its subfolders and
 * then its files into a pending list, and Update turns one entry per frame into a colored button
 * on a new page object while a loading panel shows progress. Each opened folder pushes a path onto
 * IO_LoadedLocations and a page onto IO_LoadedPages, kept in step with
 * IO_Loaded_LocationsAndPages_Count, so Back can pop the top page and show the one below again.
 * Clicking a folder button opens that folder. Clicking a file passes its path to a TextureOnObject
 * or SimulateText component on this object; if neither is present, the file is copied into the
 * textures folder, or deleted when Left Control is held. Hovering previews small images and shows
 * sizes or entry counts, and Start must run first to find the named child objects the other
 * methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
[AddComponentMenu("Sample Studio/FileDialogExplorer_Plugin")]
public class _FileDialogExplorer_ : MonoBehaviour
{
    /// <summary>
    /// Root of the dialog UI. Start looks up named children under it, such as Drivers,
    /// Panel_LoadingPanel and Button_Back. Its first child must hold the ScrollRect, and that
    /// child's own first child becomes the parent of every page.
    /// </summary>
    [Tooltip("*Main Root FileDialogExplorer Object (Default: FileDialogExplorer_CANVAS/MainPanel).")]
    [Header("/-Main File Dialog Requirements_")] public GameObject _FileDialogExplorer_ROOT_GM;

    /// <summary>
    /// Listed by Start and by _Z_OPEN_DIALOG_QUICK. STARTER_PATH overwrites it with whatever path
    /// it receives, so after a drive change it holds that drive instead of the Inspector value.
    /// </summary>
    [Tooltip("*Enter default starter path. (Example: D:/, C:/). Only Directories!")]
    public string Starter_Path = "C:/";
    /// <summary>
    /// Folder currently shown. It is set before listing, and Back resets it to the top entry of
    /// IO_LoadedLocations.
    /// </summary>
    private string MainCurrentLoadedPath;
    /// <summary>
    /// When true, only folders and .jpg, .png, .bmp or .tga files get buttons, and Start shows the
    /// IMGInfo child.
    /// </summary>
    public bool ImagesONLY;


    /// <summary>
    /// Compared with the file length in _A_DIALOG_RefreshImage; larger images are not decoded for
    /// preview. The default of 500000 is shown as 488Kb because the display divides by 1024 with
    /// integer division.
    /// </summary>
    [Tooltip("*Every file/ image has own size. Set maximum file limit to view. *500000 (500000 bytes) is a default value*.")]
    public int MaximumBytesLimit = 500000;


    [Header("/-Color & Style_"), Tooltip("*Color of default folders/ directories (White is a default color)"), Space(15)]
    public Color _COLOR_Folders = Color.white;
    [Tooltip("*Color of default files (Yellow is a default color)")]
    public Color _COLOR_Files = Color.yellow;
    [Tooltip("*Color of default images/ pictures to view (Green is a default color)")]
    public Color _COLOR_Images = Color.green;
    [Tooltip("*Color of executable files (.EXE) (Cyan is a default color)")]
    public Color _COLOR_ExecutableFiles = Color.cyan;
    [Tooltip("*Color of special files (grey is a default color)")]
    public Color _COLOR_SpecialFiles = Color.grey;
    /// <summary>
    /// Extension that gets _COLOR_SpecialFiles in the full listing. It includes the dot and is
    /// compared case-sensitively; an empty value turns the special color off.
    /// </summary>
    public string _Extension_SpecialFile = ".txt";




    /// <summary>
    /// Templates cloned once per opened folder (page) and once per entry (button). The button
    /// prefab needs Path and Name children with Text, and an Image whose color marks the entry
    /// type.
    /// </summary>
    [Space(15), Header("/-Prefabs (From Scene)_")]
    public GameObject PREFAB_Pages;
    public Button PREFAB_Buttons;

    /// <summary>
    /// Handles a clicked file. The component checks use Unity's bool conversion, so == false means
    /// the component is absent from this GameObject. With neither component present, the file is
    /// copied or deleted and the dialog closes with its pages kept. Otherwise each present
    /// component receives the path and extension (both, if both exist), and the dialog stays open.
    /// </summary>
    public void _OPENED_FILE_Action(string FilePath, string FileExtension)
    {
        if (GetComponent<TextureOnObject>() == false)
        {
            if (GetComponent<SimulateText>() == false)
            {
                try
                {
                    // Holding Left Control at click time deletes the clicked file from disk
                    // instead of importing it.
                    if (Input.GetKey(KeyCode.LeftControl) == true)
                    {
                        File.Delete(FilePath);
                    }
                    else
                    {
                        // Copies the file into Application.dataPath + /Data + the textures folder
                        // named by Save_Load_System on the main camera, overwriting any file of
                        // the same name. Get_Textures is then called so the editing controller
                        // picks up the new file.
                        File.Copy(FilePath, Application.dataPath + "/Data" + Camera.main.GetComponent<Save_Load_System>()._FOLDER_Textures + Path.GetFileName(FilePath), true);
                        Camera.main.GetComponent<_Toy_Editing_Controller>().Get_Textures();
                    }
                }
                catch (IOException E)
                {
                    // Only IOException is caught here. The dialog still closes, and the early
                    // return skips the second close below.
                    Debug.LogError("File Dialog ERROR: " + E.Message);
                    _Z_CLOSE_DIALOG(false);
                    return;
                }
                _Z_CLOSE_DIALOG(false);
            }
        }
        if (GetComponent<TextureOnObject>() == true)
        {
            GetComponent<TextureOnObject>().LOAD_TO_OBJECT(FilePath, FileExtension);

        }
        if (GetComponent<SimulateText>() == true)
        {
            GetComponent<SimulateText>().LOAD_TO_OBJECT(FilePath, FileExtension);

        }
    }
    /// <summary>
    /// Hides the root. With true it also destroys every page and empties the location stack, the
    /// page stack and the pending entry list. With false the pages remain, so reopening with
    /// _Z_OPEN_DIALOG(false, ...) shows the same folder and history.
    /// </summary>
    public void _Z_CLOSE_DIALOG(bool _ClearAllSearchedData_)
    {

         _FileDialogExplorer_ROOT_GM.SetActive(false);
        if (_ClearAllSearchedData_)
        {
            IO_DirectoriesFiles_In_Specific_Folder.Clear();
            IO_Loaded_LocationsAndPages_Count = 0;
            IO_LoadedLocations.Clear();

            foreach (GameObject Page in IO_LoadedPages)
            {
                Destroy(Page);

            }

            IO_LoadedPages.Clear();
            MainFileContent_SizeSaver.Clear();
        }

        return;
    }
    /// <summary>
    /// Shows the root. With true it discards all pages and history, resets the entry cursor and
    /// lists the given path as the new first page, so Back has nothing to return to. The drive
    /// dropdown uses this method.
    /// </summary>
    public void _Z_OPEN_DIALOG(bool _OpenStarterPath_, string _StarterPath_)
    {

        _FileDialogExplorer_ROOT_GM.SetActive(true);
        if (_OpenStarterPath_ == true)
        {
            IO_DirectoriesFiles_In_Specific_Folder.Clear();
            Index = 0;
            IO_Loaded_LocationsAndPages_Count = 0;
            IO_LoadedLocations.Clear();

            foreach (GameObject Page in IO_LoadedPages)
            {
                Destroy(Page);

            }

            IO_LoadedPages.Clear();
            MainFileContent_SizeSaver.Clear();


            STARTER_PATH(_StarterPath_);
        }
        return;
    }
    /// <summary>
    /// Same as _Z_OPEN_DIALOG, but restarts from Starter_Path, which holds the last path passed to
    /// STARTER_PATH.
    /// </summary>
    public void _Z_OPEN_DIALOG_QUICK(bool _OpenStarterPath_)
    {
        _FileDialogExplorer_ROOT_GM.SetActive(true);
        if (_OpenStarterPath_ == true)
        {
            IO_DirectoriesFiles_In_Specific_Folder.Clear();
            Index = 0;
            IO_Loaded_LocationsAndPages_Count = 0;
            IO_LoadedLocations.Clear();

            foreach (GameObject Page in IO_LoadedPages)
            {
                Destroy(Page);

            }

            IO_LoadedPages.Clear();
            MainFileContent_SizeSaver.Clear();

            STARTER_PATH(Starter_Path);
        }
        return;
    }
    /// <summary>
    /// Pending entries of the folder being listed, subfolders first and then files. Update consumes
    /// them one per frame through Index.
    /// </summary>
    List<string> IO_DirectoriesFiles_In_Specific_Folder = new List<string>();
    /// <summary>
    /// IO_LoadedLocations and IO_LoadedPages are parallel stacks with one path and one page object
    /// per opened folder. IO_Loaded_LocationsAndPages_Count tracks their length, so the top is at
    /// Count - 1 and the Back target at Count - 2.
    /// </summary>
    List<string> IO_LoadedLocations = new List<string>();
    List<GameObject> IO_LoadedPages = new List<GameObject>();
    List<Vector2> MainFileContent_SizeSaver = new List<Vector2>();
    /// <summary>
    /// Position in the pending entry list of the next button to create.
    /// </summary>
    int Index;
    int IO_Loaded_LocationsAndPages_Count;
    /// <summary>
    /// Lists a folder as a new page without hiding any earlier page. It is only called from Start
    /// or after the open methods have cleared all pages. A missing path logs an error and leaves
    /// the dialog empty.
    /// </summary>
    void STARTER_PATH(string Path)
    {
        Starter_Path = Path;

        if (Directory.Exists(Starter_Path))
        {
            MainCurrentLoadedPath = Starter_Path;
            foreach (string D in Directory.GetDirectories(MainCurrentLoadedPath))
            {

                IO_DirectoriesFiles_In_Specific_Folder.Add(D);
            }
            foreach (string F in Directory.GetFiles(MainCurrentLoadedPath))
            {

                IO_DirectoriesFiles_In_Specific_Folder.Add(F);
            }
            IO_LoadedLocations.Add(MainCurrentLoadedPath);
            GameObject New_Page = Instantiate(PREFAB_Pages);
            // The page is parented under the first child of the root's first child and made the
            // ScrollRect content, so scrolling moves this page.
            New_Page.transform.SetParent(_FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetChild(0));

            _FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetComponent<ScrollRect>().content = New_Page.GetComponent<RectTransform>();
            New_Page.transform.localScale = Vector3.one;
            // Zero size and position reset the clone's layout relative to its new parent before
            // buttons are added to it.
            New_Page.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            New_Page.GetComponent<RectTransform>().position = Vector3.zero;
            New_Page.GetComponent<RectTransform>().localPosition = Vector3.zero;
            New_Page.name = "Page: " + MainCurrentLoadedPath;
            IO_LoadedPages.Add(New_Page);
            New_Page.SetActive(true);
            IO_Loaded_LocationsAndPages_Count = IO_Loaded_LocationsAndPages_Count + 1;
            // Starts the per-frame listing in Update; no buttons are created here.
            RefreshingFiles = true;
            CurrentPath.text = MainCurrentLoadedPath;
            // The back label shows the folder one below the top. With locations [C:/, C:/Users] it
            // reads C:/; with one location it reads ----.
            if (IO_Loaded_LocationsAndPages_Count > 1)
            {
                Text_BackButtonInfo.text = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 2];
            }
            else
            {
                Text_BackButtonInfo.text = "----";
            }
        }
        else
        {
            Debug.LogError("File Dialog ERROR: The path doesn't exist!");
        }
    }
    /// <summary>
    /// Start fills these references from named children of the root, so any method that uses them
    /// relies on Start having run.
    /// </summary>
    GameObject LoadingPanel;
    GameObject MoveDialogTextInfo;
    Text Text_BackButtonInfo;
    Text Text_HoveredFileInfo;
    Dropdown Drives;
    GameObject Panel_ImageViewerPanel;
    InputField CurrentPath;

    // Use this for initialization
    void Start()
    {
        // Looks up each child by name and sets its starting visibility, then lists Starter_Path.
        // The dropdown is filled before CurrentPath is found, so an empty path field can take the
        // first drive's text.
        if (ImagesONLY == true)
        {
            _FileDialogExplorer_ROOT_GM.transform.FindChild("IMGInfo").gameObject.SetActive(true);
        }
        else
        {
            _FileDialogExplorer_ROOT_GM.transform.FindChild("IMGInfo").gameObject.SetActive(false);
        }

        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("Drivers").gameObject != null)
        {
            Drives = _FileDialogExplorer_ROOT_GM.transform.FindChild("Drivers").GetComponent<Dropdown>();

            GetDrives();
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *Drives* is null!");
        }
        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("Panel_LoadingPanel").gameObject != null)
        {
            LoadingPanel = _FileDialogExplorer_ROOT_GM.transform.FindChild("Panel_LoadingPanel").gameObject;

            LoadingPanel.SetActive(false);
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *LoadingPanel* is null!");
        }
        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("Button_Back").FindChild("BackInfo").FindChild("State").gameObject != null)
        {
            Text_BackButtonInfo = _FileDialogExplorer_ROOT_GM.transform.FindChild("Button_Back").FindChild("BackInfo").FindChild("State").GetComponent<Text>();
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *Text_BackButtonInfo* is null!");
        }
        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("Panel_ImageViewer").gameObject != null)
        {
            Panel_ImageViewerPanel = _FileDialogExplorer_ROOT_GM.transform.FindChild("Panel_ImageViewer").gameObject;

            Panel_ImageViewerPanel.SetActive(false);
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *Panel_ImageViewerPanel* is null!");
        }
        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("InputField_ExplorePath").gameObject != null)
        {
            CurrentPath = _FileDialogExplorer_ROOT_GM.transform.FindChild("InputField_ExplorePath").GetComponent<InputField>();

            if (CurrentPath.text == string.Empty)
            {
                // Once GetDrives has run, the options hold at least the textures folder entry, so
                // this branch is taken.
                if (Drives.options.Count > 0)
                {
                    CurrentPath.text = Drives.options[0].text;
                }
            }
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *CurrentPath* is null!");
        }
        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("FileInfo").gameObject != null)
        {
            Text_HoveredFileInfo = _FileDialogExplorer_ROOT_GM.transform.FindChild("FileInfo").GetComponent<Text>();

            Text_HoveredFileInfo.enabled = false;
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *Text_HoveredFileInfo* is null!");
        }

        if (_FileDialogExplorer_ROOT_GM.transform.FindChild("MoveDialogInfo").gameObject != null)
        {
            MoveDialogTextInfo = _FileDialogExplorer_ROOT_GM.transform.FindChild("MoveDialogInfo").gameObject;

            MoveDialogTextInfo.SetActive(false);
        }
        else
        {
            Debug.LogError("File Dialog ERROR: Variable *MoveDialogTextInfo* is null!");
        }



        STARTER_PATH(Starter_Path);
    }
    /// <summary>
    /// Refills the dropdown with each logical drive that currently exists, appends the textures
    /// folder path as the last option, and selects the first entry.
    /// </summary>
    void GetDrives()
    {

        Drives.ClearOptions();

        foreach (string D in Directory.GetLogicalDrives())
        {
            // Skips logical drives that cannot currently be accessed as directories.
            if (Directory.Exists(D))
            {
                Dropdown.OptionData Drive_Option = new Dropdown.OptionData(D);
                Drives.options.Add(Drive_Option);

            }
        }
        Dropdown.OptionData Textures_Option = new Dropdown.OptionData(Application.dataPath + "/Data" + Camera.main.GetComponent<Save_Load_System>()._FOLDER_Textures);
        Drives.options.Add(Textures_Option);
        if (Drives.options.Count > 0)
        {
            Drives.value = 0;
            Drives.captionText.text = Drives.options[0].text;
        }
    }
    /// <summary>
    /// Reads the caption text rather than the option index, so the new root is the displayed path.
    /// The history is reset on every change.
    /// </summary>
    public void OnDriverValueChanged()
    {
        _Z_OPEN_DIALOG(true, Drives.captionText.text);
    }
    /// <summary>
    /// Starts drag mode: Update moves the root to the cursor each frame until the right mouse
    /// button is pressed.
    /// </summary>
    public void _M_MovewWithDialog()
    {
        MoveWithDialog = true;
        MoveDialogTextInfo.SetActive(true);

    } 

    bool RefreshingFiles;
    bool MoveWithDialog;
    // Update is called once per frame
    void Update()
    {
        // Creates at most one entry button per frame, so a large folder does not stall a single
        // frame. With 40 entries the label counts from 1/40 up to 40/40, because CreateNewButton
        // has already advanced Index. The frame after the last entry clears the list and hides the
        // loading panel.
        if (RefreshingFiles == true)
        {
            if (Index < IO_DirectoriesFiles_In_Specific_Folder.Count)
            {
                CreateNewButton();



                LoadingPanel.SetActive(true);
                LoadingPanel.transform.FindChild("State").GetComponent<Text>().text = Index.ToString() + "/" + IO_DirectoriesFiles_In_Specific_Folder.Count.ToString();
            }
            else
            {

                IO_DirectoriesFiles_In_Specific_Folder.Clear();
                Index = 0;
                LoadingPanel.SetActive(false);
                RefreshingFiles = false;
            }
        }
        if (MoveWithDialog == true)
        {
            // The root follows the cursor's screen coordinates. GetMouseButtonDown(1) is the right
            // button and ends the drag.
            _FileDialogExplorer_ROOT_GM.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (Input.GetMouseButtonDown(1) == true)
            {
                MoveWithDialog = false;
                MoveDialogTextInfo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds a button on the top page for the entry at Index. DirectoryInfo is used for files too;
    /// only its Name, FullName and Extension are read, and Directory.Exists decides whether the
    /// entry is a folder. RefreshIndex runs on every path, so entries skipped in images-only mode
    /// still advance the cursor.
    /// </summary>
    void CreateNewButton()
    {

        if (ImagesONLY == false)
        {

            Button New_EntryButton = Instantiate(PREFAB_Buttons);
            DirectoryInfo Entry_Info = new DirectoryInfo(IO_DirectoriesFiles_In_Specific_Folder[Index]);
            New_EntryButton.name = Entry_Info.Name;
            New_EntryButton.transform.FindChild("Path").GetComponent<Text>().text = Entry_Info.FullName;
            New_EntryButton.transform.FindChild("Name").GetComponent<Text>().text = Entry_Info.Name;
            New_EntryButton.transform.SetParent(IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].transform);
            New_EntryButton.transform.localScale = Vector3.one;
            New_EntryButton.gameObject.SetActive(true);


            if (Directory.Exists(Entry_Info.FullName) == true)
            {
                New_EntryButton.GetComponent<Image>().color = _COLOR_Folders;
            }
            else
            {



                // Extension comparisons are exact and case-sensitive, so photo.JPG gets the plain
                // file color. .tga is not in this list, although the images-only branch accepts
                // it.
                if (Entry_Info.Extension == ".jpg" || Entry_Info.Extension == ".png" || Entry_Info.Extension == ".bmp")
                {
                    New_EntryButton.GetComponent<Image>().color = _COLOR_Images;
                }
                else if (Entry_Info.Extension == ".exe")
                {
                    New_EntryButton.GetComponent<Image>().color = _COLOR_ExecutableFiles;
                }
                else
                {
                    // An empty _Extension_SpecialFile skips the special check. Otherwise an
                    // extensionless file, whose Extension is empty, would match it.
                    if (string.IsNullOrEmpty(_Extension_SpecialFile) == false)
                    {
                        if (Entry_Info.Extension == _Extension_SpecialFile)
                        {
                            New_EntryButton.GetComponent<Image>().color = _COLOR_SpecialFiles;
                        }
                        else
                        {
                            New_EntryButton.GetComponent<Image>().color = _COLOR_Files;
                        }
                    }
                    else
                    {
                        New_EntryButton.GetComponent<Image>().color = _COLOR_Files;
                    }


                }
            }



        }
        else
        {
            // In images-only mode, files other than .jpg, .png, .bmp and .tga get no button.
            // Folders still appear so the user can move through them.
            DirectoryInfo Entry_Info = new DirectoryInfo(IO_DirectoriesFiles_In_Specific_Folder[Index]);

            if (Path.GetExtension(Entry_Info.Name) == ".jpg" || Path.GetExtension(Entry_Info.Name) == ".png" || Path.GetExtension(Entry_Info.Name) == ".bmp" || Path.GetExtension(Entry_Info.Name) == ".tga")
            {


                Button New_EntryButton = Instantiate(PREFAB_Buttons);

                New_EntryButton.name = Entry_Info.Name;
                New_EntryButton.transform.FindChild("Path").GetComponent<Text>().text = Entry_Info.FullName;
                New_EntryButton.transform.FindChild("Name").GetComponent<Text>().text = Entry_Info.Name;
                New_EntryButton.transform.SetParent(IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].transform);
                New_EntryButton.transform.localScale = Vector3.one;
                New_EntryButton.gameObject.SetActive(true);

                    New_EntryButton.GetComponent<Image>().color = _COLOR_Images;

            }
            else
             if (Directory.Exists(Entry_Info.FullName) == true)
            {

                Button New_EntryButton = Instantiate(PREFAB_Buttons);
               
                New_EntryButton.name = Entry_Info.Name;
                New_EntryButton.transform.FindChild("Path").GetComponent<Text>().text = Entry_Info.FullName;
                New_EntryButton.transform.FindChild("Name").GetComponent<Text>().text = Entry_Info.Name;
                New_EntryButton.transform.SetParent(IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].transform);
                New_EntryButton.transform.localScale = Vector3.one;
                New_EntryButton.gameObject.SetActive(true);

                if (Directory.Exists(Entry_Info.FullName) == true)
                {
                    New_EntryButton.GetComponent<Image>().color = _COLOR_Folders;
                }

            }


        }
        RefreshIndex();
    }
    void RefreshIndex()
    {
        Index = Index + 1;
    }




    /// <summary>
    /// Reads the target from the button's Path child text. A folder is listed as a new page pushed
    /// onto the stacks, and the button's parent (the page it sat on) is hidden so only the new page
    /// shows. A file is passed to _OPENED_FILE_Action with its extension including the dot, e.g.
    /// .png.
    /// </summary>
    public void _A_DIALOG_OpenClickedButton(Button SelfButton)
    {

        if (SelfButton != null)
        {
            if (Directory.Exists(SelfButton.transform.FindChild("Path").GetComponent<Text>().text))
            {

                MainCurrentLoadedPath = SelfButton.transform.FindChild("Path").GetComponent<Text>().text;
                // Clearing the pending list and Index abandons any listing still in progress for
                // the previous page.
                IO_DirectoriesFiles_In_Specific_Folder.Clear();
                Index = 0;

                foreach (string D in Directory.GetDirectories(MainCurrentLoadedPath))
                {

                    IO_DirectoriesFiles_In_Specific_Folder.Add(D);
                }
                foreach (string F in Directory.GetFiles(MainCurrentLoadedPath))
                {

                    IO_DirectoriesFiles_In_Specific_Folder.Add(F);
                }
                IO_LoadedLocations.Add(MainCurrentLoadedPath);
                GameObject New_Page = Instantiate(PREFAB_Pages);
                New_Page.transform.SetParent(_FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetChild(0));
                _FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetComponent<ScrollRect>().content = New_Page.GetComponent<RectTransform>();
                New_Page.transform.localScale = Vector3.one;
                New_Page.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                New_Page.GetComponent<RectTransform>().position = Vector3.zero;
                New_Page.GetComponent<RectTransform>().localPosition = Vector3.zero;
                New_Page.name = "Page: " + MainCurrentLoadedPath;
                IO_LoadedPages.Add(New_Page);
                SelfButton.transform.parent.gameObject.SetActive(false);
                New_Page.SetActive(true);
                IO_Loaded_LocationsAndPages_Count = IO_Loaded_LocationsAndPages_Count + 1;
                RefreshingFiles = true;
                CurrentPath.text = MainCurrentLoadedPath;
                if (IO_Loaded_LocationsAndPages_Count > 1)
                {
                    Text_BackButtonInfo.text = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 2];
                }
                else
                {
                    Text_BackButtonInfo.text = "----";
                }
            }
            else
             if (File.Exists(SelfButton.transform.FindChild("Path").GetComponent<Text>().text) == true)
            {
                FileInfo FI_File = new FileInfo(SelfButton.transform.FindChild("Path").GetComponent<Text>().text);
                _OPENED_FILE_Action(SelfButton.transform.FindChild("Path").GetComponent<Text>().text, FI_File.Extension);

            }
        }
        else
        {
            Debug.LogError("File Dialog ERROR: The error has been occured when you clicked on a button.");
        }
    }
    /// <summary>
    /// The condition amounts to "more than one page", so the first page cannot be popped. With
    /// count 3 and locations [A, B, C], the count becomes 2, the page and location at index 2 are
    /// removed, page 1 is shown again with path B, and the back label reads A. The revealed page
    /// keeps its existing buttons, so nothing is listed again.
    /// </summary>
    public void _A_DIALOG_Back()
    {
        if (IO_Loaded_LocationsAndPages_Count > 0 && IO_Loaded_LocationsAndPages_Count != 1)
        {

            IO_Loaded_LocationsAndPages_Count = IO_Loaded_LocationsAndPages_Count - 1;
            // Emptying the pending list makes the next Update reset Index and stop adding buttons
            // for the page being destroyed.
            IO_DirectoriesFiles_In_Specific_Folder.Clear();
            // Destroy takes effect at the end of the frame, but RemoveAt drops the reference at
            // once, keeping both stacks the same length as the count.
            Destroy(IO_LoadedPages[IO_Loaded_LocationsAndPages_Count]);
            IO_LoadedPages.RemoveAt(IO_Loaded_LocationsAndPages_Count);
            IO_LoadedLocations.RemoveAt(IO_Loaded_LocationsAndPages_Count);

            IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].SetActive(true);
            MainCurrentLoadedPath = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 1];
            _FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetComponent<ScrollRect>().content = IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].GetComponent<RectTransform>();
            CurrentPath.text = MainCurrentLoadedPath;
            if (IO_Loaded_LocationsAndPages_Count > 1)
            {
                Text_BackButtonInfo.text = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 2];
            }
            else
            {
                Text_BackButtonInfo.text = "----";
            }
        }




    }

    /// <summary>
    /// Opens the folder typed in the path field as a new page and hides the current one. Typing the
    /// folder already on top only logs a warning. The comparison is an exact string match, so C:/
    /// and C:\ count as different paths and both can be opened.
    /// </summary>
    public void _A_DIALOG_OpenTypedLocation()
    {

        if (Directory.Exists(CurrentPath.text))
        {
            if (IO_LoadedLocations.Count > 0)
            {
                // IO_LoadedLocations.Count and the count field move together, so the top location
                // sits at Count - 1.
                if (CurrentPath.text != IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 1])
                {
                    MainCurrentLoadedPath = CurrentPath.text;
                    IO_DirectoriesFiles_In_Specific_Folder.Clear();
                    Index = 0;

                    foreach (string D in Directory.GetDirectories(MainCurrentLoadedPath))
                    {

                        IO_DirectoriesFiles_In_Specific_Folder.Add(D);
                    }
                    foreach (string F in Directory.GetFiles(MainCurrentLoadedPath))
                    {

                        IO_DirectoriesFiles_In_Specific_Folder.Add(F);
                    }
                    IO_LoadedLocations.Add(MainCurrentLoadedPath);
                    GameObject New_Page = Instantiate(PREFAB_Pages);
                    New_Page.transform.SetParent(_FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetChild(0));
                    _FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetComponent<ScrollRect>().content = New_Page.GetComponent<RectTransform>();
                    New_Page.transform.localScale = Vector3.one;
                    New_Page.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                    New_Page.GetComponent<RectTransform>().position = Vector3.zero;
                    New_Page.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    New_Page.name = "Page: " + MainCurrentLoadedPath;
                    IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].SetActive(false);
                    IO_LoadedPages.Add(New_Page);
                    New_Page.SetActive(true);
                    IO_Loaded_LocationsAndPages_Count = IO_Loaded_LocationsAndPages_Count + 1;
                    RefreshingFiles = true;
                    if (IO_Loaded_LocationsAndPages_Count > 1)
                    {
                        Text_BackButtonInfo.text = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 2];
                    }
                    else
                    {
                        Text_BackButtonInfo.text = "----";
                    }


                }
                else
                {
                    Debug.LogWarning("File Dialog WARNING: The path is already opened!");
                }
            }
            else
            {
                // Reached only when no folder has been opened yet, e.g. when Start was given a
                // path that does not exist. Hiding an earlier page is guarded by the count here.
                if (IO_LoadedLocations.Count == 0)
                {

                    MainCurrentLoadedPath = CurrentPath.text;
                    IO_DirectoriesFiles_In_Specific_Folder.Clear();
                    Index = 0;

                    foreach (string D in Directory.GetDirectories(MainCurrentLoadedPath))
                    {

                        IO_DirectoriesFiles_In_Specific_Folder.Add(D);
                    }
                    foreach (string F in Directory.GetFiles(MainCurrentLoadedPath))
                    {

                        IO_DirectoriesFiles_In_Specific_Folder.Add(F);
                    }
                    IO_LoadedLocations.Add(MainCurrentLoadedPath);
                    GameObject New_Page = Instantiate(PREFAB_Pages);
                    New_Page.transform.SetParent(_FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetChild(0));
                    _FileDialogExplorer_ROOT_GM.transform.GetChild(0).GetComponent<ScrollRect>().content = New_Page.GetComponent<RectTransform>();
                    New_Page.transform.localScale = Vector3.one;
                    New_Page.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                    New_Page.GetComponent<RectTransform>().position = Vector3.zero;
                    New_Page.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    New_Page.name = "Page: " + MainCurrentLoadedPath;
                    if (IO_Loaded_LocationsAndPages_Count > 0)
                    {
                        IO_LoadedPages[IO_Loaded_LocationsAndPages_Count - 1].SetActive(false);
                    }
                    IO_LoadedPages.Add(New_Page);

                    New_Page.SetActive(true);
                    IO_Loaded_LocationsAndPages_Count = IO_Loaded_LocationsAndPages_Count + 1;

                    RefreshingFiles = true;
                    if (IO_Loaded_LocationsAndPages_Count > 1)
                    {
                        Text_BackButtonInfo.text = IO_LoadedLocations[IO_Loaded_LocationsAndPages_Count - 2];
                    }
                    else
                    {
                        Text_BackButtonInfo.text = "----";
                    }
                }
                else
                {
                    Debug.LogWarning("File Dialog WARNING: The path is already opened!");
                }
            }


        }
        else
        {
            Debug.LogError("File Dialog ERROR: The path doesn't exist!");
        }
    }




    /// <summary>
    /// Toggled by _A_DIALOG_ImageViewerToggle. When false, hovering hides the preview but still
    /// updates the file info text.
    /// </summary>
    bool EnableImageViewer = true;
    /// <summary>
    /// Called for each hovered button. The preview panel is placed to the right of the cursor,
    /// offset by half its width, and shown only for existing .jpg, .png, .tga or .bmp files.
    /// </summary>
    public void _A_DIALOG_RefreshImage(Button SelfButton)
    {
        if (EnableImageViewer == true)
        {
            Panel_ImageViewerPanel.transform.position = new Vector2(Input.mousePosition.x + Panel_ImageViewerPanel.GetComponent<Image>().rectTransform.sizeDelta.x / 2, Input.mousePosition.y);

            if (File.Exists(SelfButton.transform.FindChild("Path").GetComponent<Text>().text) == true)
            {
                Panel_ImageViewerPanel.SetActive(true);

                FileInfo FI = new FileInfo(SelfButton.transform.FindChild("Path").GetComponent<Text>().text);

                Panel_ImageViewerPanel.transform.FindChild("Name").GetComponent<Text>().text = FI.Name;

                if (FI.Extension == ".jpg" || FI.Extension == ".png" || FI.Extension == ".tga" || FI.Extension == ".bmp")
                {


                    // A file of 600000 bytes fails this check and is reported as 585Kb against the
                    // 488Kb limit; both values come from integer division by 1024.
                    if (FI.Length <= MaximumBytesLimit)
                    {
                        // The 100x100 size is only a starting size, because LoadImage resizes the
                        // texture to the decoded image. Each hover allocates a new texture and a
                        // new sprite.
                        Texture2D tex = new Texture2D(100, 100);
                        byte[] bytes = File.ReadAllBytes(FI.FullName);
                        tex.LoadImage(bytes);
                        // A pivot of Vector2.zero puts the sprite's origin at its bottom-left
                        // corner.
                        Sprite Preview_Sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                        Panel_ImageViewerPanel.transform.FindChild("Image").GetComponent<Image>().sprite = Preview_Sprite;
                        Panel_ImageViewerPanel.transform.FindChild("ErrorInfo").gameObject.SetActive(false);
                    }
                    else
                    {
                        Panel_ImageViewerPanel.transform.FindChild("ErrorInfo").gameObject.SetActive(true);

                        int MaximumKbLimit = MaximumBytesLimit / 1024;
                        long FI_KB = FI.Length / 1024;
                        Panel_ImageViewerPanel.transform.FindChild("ErrorInfo").GetComponent<Text>().text = "Error! Image Can't Be Viewed." + System.Environment.NewLine + System.Environment.NewLine + "File Size: " + FI_KB + "Kb" + System.Environment.NewLine + "Maximum File Size Limit: " + MaximumKbLimit + "Kb";
                        Debug.Log(FI.Length + "Bytes, From: " + FI.FullName);
                        Panel_ImageViewerPanel.transform.FindChild("Image").GetComponent<Image>().sprite = null;
                    }
                }
                else
                {
                    Panel_ImageViewerPanel.SetActive(false);

                }
            }
            else
            {
                Panel_ImageViewerPanel.SetActive(false);

            }
        }
        else
        {
            Panel_ImageViewerPanel.SetActive(false);

        }

        // The info text is set regardless of the viewer toggle. File sizes are whole kilobytes
        // rounded down, so a 1000-byte file reads 0Kb.
        if (File.Exists(SelfButton.transform.FindChild("Path").GetComponent<Text>().text) == true)
        {
            FileInfo FI = new FileInfo(SelfButton.transform.FindChild("Path").GetComponent<Text>().text);
            long FI_filesize = FI.Length / 1024;
            Text_HoveredFileInfo.text = "Type: File, Size: " + FI_filesize + "Kb" + ", Extension: " + FI.Extension;
            Text_HoveredFileInfo.enabled = true;

        }
        else
        if (Directory.Exists(SelfButton.transform.FindChild("Path").GetComponent<Text>().text) == true)
        {
            DirectoryInfo DI = new DirectoryInfo(SelfButton.transform.FindChild("Path").GetComponent<Text>().text);
            // Counting entries lists the whole folder on each hover. Counts above 500 are drawn in
            // red through a rich text color tag.
            int Entries_Inside = DI.GetFiles().Length + DI.GetDirectories().Length;
            if (Entries_Inside <= 500)
            {
                Text_HoveredFileInfo.text = "Type: Folder, Files & Folders Inside: " + Entries_Inside;
            }
            else
            {
                Text_HoveredFileInfo.text = "Type: Folder, Files & Folders Inside: <color=red>" + Entries_Inside + "</color>";
            }
            Text_HoveredFileInfo.enabled = true;
        }
        else
        {
            Text_HoveredFileInfo.enabled = false;
        }




    }




    /// <summary>
    /// Turns the preview on or off; the change applies from the next hover.
    /// </summary>
    public void _A_DIALOG_ImageViewerToggle()
    {
        EnableImageViewer = !EnableImageViewer;
    }



}
