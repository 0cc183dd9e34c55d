/*
 * Runs an immediate-mode GUI layer. It collects UiPage components from a scene root or from loaded
 * prefabs, updates them each frame, and draws them in OnGUI sorted by mZOrder, using a shared skin
 * and a scale matrix that maps a fixed design size to the screen. Modal pages are kept in their
 * own list. While any is open, the other pages are drawn first and the modal pages last, and the
 * IsSkipEvent helpers tell a page whether to ignore a non-repaint event. It also hands out window
 * ids and holds the mouse capture, focus and per-frame special-key claims that controls share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UiManager
{
    /// <summary>
    /// True while mModalPageList has entries. OpenModal sets it, and CloseModal clears it once the
    /// list is empty.
    /// </summary>
    private bool mIsModal;
    //// ModalPageList
    /// <summary>
    /// UiPage list for Modal  ( worked when mIsModal == true)
    /// </summary>
    private List<UiPage> mModalPageList = new List<UiPage>();

    /// <summary>
    /// A pending request from BringWindowToTop; the next Repaint in OnGUI applies it and then
    /// clears it.
    /// </summary>
    [NonSerialized]
    private bool mIsNeedBringWindowToTop;
    [NonSerialized]
    private int mBringTopWindowId;
    private GUISkin mGuiSkin;

    /// <summary>
    /// The last id returned by GenerateWindowId. It starts at 0, so the first id handed out is 1.
    /// </summary>
    private int _lastWindowId;

    //// Resources
    private Texture2D mBlankTexture;
    private readonly string RESOURCE_UIPAGE_NAME = "UiPage";
    private readonly string UIPAGE_OBJECT_NAME = "UiPage";
    private readonly string UIPAGE_STATIC_OBJECT_NAME = "StaticUiPage";
    private readonly string UIPAGE_STATIC_PARENT_NAME = "AllStaticUiPage";
    private readonly string DEFAUTL_SKIN_PATH = "skin/DefaultSkin";

    // cache
    private int mScreenWidth;
    private int mScreenHeight;
    /// <summary>
    /// Scale from the design size to the current screen size, per axis. It is rebuilt only when the
    /// screen size changes.
    /// </summary>
    private Matrix4x4 mScaleMat;
    // backup for restore
    [NonSerialized]
    private Matrix4x4 mBackupScaleMat;

    // static pages
    [NonSerialized]
    private GameObject mStaticUiPageParent;

    /// <summary>
    /// mUiPageList holds the pages in draw order and is resorted by mZOrder on Repaint; mUiPageDict
    /// indexes the same pages by name.
    /// </summary>
    private List<UiPage> mUiPageList = new List<UiPage>();
    private Dictionary<string, UiPage> mUiPageDict = new Dictionary<string, UiPage>();

    /// <summary>
    /// Static pages are kept under a parent that survives scene loads. DelAllUiPage does not clear
    /// them, and Update and OnGUI do not go through them.
    /// </summary>
    private List<UiPage> mStaticUiPageList = new List<UiPage>();
    private Dictionary<string, UiPage> mStaticUiPageDict = new Dictionary<string, UiPage>();

    // capture
    [NonSerialized]
    private UiControl mCaptureCtrl;

    // focus
    [NonSerialized]
    private UiControl mFocusCtrl;

    /// <summary>
    /// Keys that controls have claimed; the list is emptied at the end of every Update.
    /// </summary>
    [NonSerialized]
    private List<int> mProcessSpecilKey = new List<int>();

    public UiManager()
    {
        Initialize();
    }

    void Initialize()
    {
        mBringTopWindowId = 0;
        mIsNeedBringWindowToTop = false;

        // modal
        mModalPageList.Clear();

        // If loading fails, only an error is logged. UseSkin and the layout getters then do
        // nothing or return 0, but the checkbox getters need the skin.
        mGuiSkin = Resources.Load(DEFAUTL_SKIN_PATH, typeof(GUISkin)) as GUISkin;
        if(!mGuiSkin)
            Debug.LogError("Can't load default skin!!! Path: " + DEFAUTL_SKIN_PATH);

        // A 1x1 fully transparent texture, handed out by GetBlankTexture.
        mBlankTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        mBlankTexture.SetPixel(0, 0, Color.clear);
        mBlankTexture.Apply();

        //// cache
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;

        mScaleMat = Matrix4x4.Scale(new Vector3(mScreenWidth / GameParam.DEFAULT_UI_WIDTH, mScreenHeight / GameParam.DEFAULT_UI_HEIGHT, 1f));

        //// static ui page
        mStaticUiPageParent = GameObject.Find(UIPAGE_STATIC_PARENT_NAME);
        // A parent left over from an earlier scene is reused, so static pages are not spread over
        // several parents.
        if(!mStaticUiPageParent)
            mStaticUiPageParent = new GameObject(UIPAGE_STATIC_PARENT_NAME);
        UnityEngine.Object.DontDestroyOnLoad(mStaticUiPageParent);
    }

    #region System Method

    // should call per frame
    public virtual void SetupScaleMatrix()
    {
        // recalculate scale when window size changed
        if(Screen.width != mScreenWidth || Screen.height != mScreenHeight)
        {
            mScreenWidth = Screen.width;
            mScreenHeight = Screen.height;

            mScaleMat = Matrix4x4.Scale(new Vector3(mScreenWidth / GameParam.DEFAULT_UI_WIDTH, mScreenHeight / GameParam.DEFAULT_UI_HEIGHT, 1f));
        }
        GUI.matrix = mScaleMat;
    }

    public virtual Matrix4x4 GetScaleMatrix() { return mScaleMat; }

    public virtual void BeginScale(UiScale scale)
    {
        // The current matrix is saved before changes so that EndScale can go back to it.
        mBackupScaleMat = GUI.matrix;
        Matrix4x4 matrix_scale = mBackupScaleMat;

        // change scale
        if(scale.IsScaleWidthVaild())
            matrix_scale[0, 0] = matrix_scale[0, 0] * scale.GetWidth();
        // Only the diagonal scale terms are multiplied, so any translation in the current matrix
        // is kept. For example, a base x scale of 1.5 with a width factor of 0.5 gives 0.75.
        if(scale.IsScaleHeigthVaild())
            matrix_scale[1, 1] = matrix_scale[1, 1] * scale.GetHeight();

        GUI.matrix = matrix_scale;
    }

    /// <summary>
    /// Only one saved matrix is restored, so BeginScale and EndScale pairs cannot be nested.
    /// </summary>
    public virtual void EndScale()
    {
        GUI.matrix = mBackupScaleMat;
    }

    #endregion


    #region PageManager
    /// <summary>
    /// Rebuilds the page registry for a new scene. Earlier entries are dropped, then every UiPage
    /// under the top-level root object, found through the leading slash, is registered.
    /// GameObject.Find and GetComponentsInChildren see only active objects.
    /// </summary>
    public virtual void LoadUiPageOnLoadScene()
    {
        DelAllUiPage();

        // page
        UiPage[] pages = null;
        GameObject objPages = GameObject.Find("/" + UIPAGE_OBJECT_NAME);
        if(objPages)
        {
            pages = objPages.GetComponentsInChildren<UiPage>();
            foreach(UiPage p in pages)
                AddUiPage(p);
        }

    }

    /// <summary>
    /// An unnamed page is named after its type. A second page whose name is already held is
    /// rejected with an error, so the first one stays registered.
    /// </summary>
    void AddUiPage(UiPage page)
    {
        if(page.GetName() == string.Empty)
            page.SetName(page.GetType().ToString());

        if(mUiPageDict.ContainsKey(page.GetName()))
        {
            Debug.LogError("The page already in the List. name: " + page.GetName());
            return;
        }

        mUiPageDict[page.GetName()] = page;
        mUiPageList.Add(page);
    }

    public virtual UiPage GetUiPage(string name)
    {
        if(!mUiPageDict.ContainsKey(name) && !FindPage(name))
        {
            Debug.LogError("Can't find page in the List. name: " + name);
            return null;
        }

        // This is reached only when the name is in the dictionary, either cached already or just
        // registered by FindPage.
        var page = mUiPageDict[name];
        // Start runs only on the first fetch. GetUiPage therefore prepares the page, while
        // GetUiPageOnly returns it as it is.
        if(!page.IsStarted())
            page.Start();

        return page;
    }

    public virtual UiPage GetUiPageOnly(string name)
    {
        if(!mUiPageDict.ContainsKey(name))
        {
            Debug.LogError("Can't find page in the List. name: " + name);
            return null;
        }
        else
        {
            return mUiPageDict[name];
        }
    }

    /// <summary>
    /// Loads "UiPage/" plus the name through ObjectLoader, places it under the scene's UiPage root
    /// when there is one, and registers it under the page's own name.
    /// </summary>
    public virtual bool FindPage(string name)
    {
        // already cache it or init by editor
        if(mUiPageDict.ContainsKey(name))
            return true;

        // create new page use prefab
        GameObject objPage = ObjectLoader.LoadGameObject("UiPage/" + name);
        if(objPage)
        {
            // parent, where the scene has the root page object
            GameObject root = GameObject.Find("UiPage");
            if(root)
                objPage.transform.parent = root.transform;

            // get component
            UiPage page = objPage.GetComponent<UiPage>();
            if(page)
            {
                AddUiPage(page);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the references are forgotten; the page objects themselves are not destroyed here.
    /// </summary>
    private void DelAllUiPage()
    {
        mUiPageDict.Clear();
        mUiPageList.Clear();
    }
    #endregion

    #region Static Page

    /// <summary>
    /// Unlike AddUiPage, a duplicate name is ignored without an error. The page is moved under the
    /// persistent parent so that it survives scene changes.
    /// </summary>
    public virtual void AddStaticUiPage(UiPage page)
    {
        if(page.GetName() == string.Empty)
            page.SetName(page.GetType().ToString());

        if(mStaticUiPageDict.ContainsKey(page.GetName()))
            return;

        // parent
        page.transform.parent = mStaticUiPageParent.transform;

        mStaticUiPageDict[page.GetName()] = page;
        mStaticUiPageList.Add(page);
    }
    #endregion

    #region Following method is for Call Page won't change
    // for UiControl --------------------------------------------
    public virtual void UseSkin()
    {
        if(mGuiSkin)
            GUI.skin = mGuiSkin;
    }

    public virtual Texture2D GetCheckBoxNormalBg()
    {
        // Unlike the layout getters, this reads the skin without a null check, so the default skin
        // must have loaded.
        return mGuiSkin.toggle.normal.background;
    }
    public virtual Texture2D GetCheckBoxCheckBg()
    {
        return mGuiSkin.toggle.onNormal.background;
    }
    // --------------------------------------------------------

    // processing modal
    public virtual bool IsSkipEvent(UiPage page, UiRenderState renderState)
    {
        // Repaint is never skipped, so pages stay visible behind a modal, and the flag tells the
        // page to draw as a backdrop. Any other event is skipped while a modal is open.
        if(Event.current.type == EventType.Repaint)
        {
            if(mIsModal)
                renderState.mRenderBackModal = true;
            return false;
        }
        else
        {
            return mIsModal;
        }
    }

    public virtual bool IsSkipEventModal(UiPage page, UiRenderState renderState)
    {
        // Only the modal page added last receives input; a lower one still draws, as the back of
        // the modal. It throws when the modal list is empty.
        bool back = mIsModal && (page != mModalPageList[mModalPageList.Count - 1]);
        renderState.mRenderBackModal = back;
        return (Event.current.type != EventType.Repaint) && back;
    }

    public virtual void OpenModal(UiPage page)
    {
        // Opening a modal that is already open does nothing, so the list holds no duplicates and
        // the page keeps its first place.
        if(_IsModalWindow(page))
            return;

        _AddModalWindow(page);

        mIsModal = true;
    }

    // Call it after page.Close(),Maybe to check is there other page to modal
    public virtual void CloseModal(UiPage page)
    {
        _DelModalWindow(page);

        // mIsModal is cleared only when the last modal page closes. Removing a page that is not in
        // the list changes nothing.
        if(mModalPageList.Count <= 0)
            mIsModal = false;
    }

    /// <summary>
    /// Only records the id. GUI.BringWindowToFront runs at the next Repaint in OnGUI, and another
    /// call made before then replaces the id.
    /// </summary>
    public virtual void BringWindowToTop(int winId)
    {
        mIsNeedBringWindowToTop = true;
        mBringTopWindowId = winId;
    }

    // 
    // 32bit windowId -> [0x0000 - 0xCFFF]
    //   SpecialWindow -> [0xD000 - 0xFFFF]
    //
    public virtual int GenerateWindowId()
    {
        // The modulo keeps ids below the special range, e.g. 0xCFFF + 1 gives 0x0000.
        _lastWindowId = (_lastWindowId + 1) % 0xD000;

        return _lastWindowId;
    }

    public virtual int GetComboboxWindowId()
    {
        // A fixed id inside the special range above 0xCFFF, so it never matches a generated id.
        return 0xE000;
    }

    // for layout
    public virtual int GetHorizontalBarHeight()
    { return mGuiSkin ? (int)mGuiSkin.horizontalScrollbar.fixedHeight : 0; }

    /// <summary>
    /// Both layout getters return 0 when no skin is loaded.
    /// </summary>
    public virtual int GetVerticalBarWidth()
    { return mGuiSkin ? (int)mGuiSkin.verticalScrollbar.fixedWidth : 0; }

    public virtual Texture2D GetBlankTexture()
    { return mBlankTexture; }

    // Convert the screen coordinates to GUI point
    public static Vector2 ScreenToGUIPoint(Vector2 point)
    {
        // Screen coordinates count y from the bottom and GUI coordinates from the top, so y is
        // flipped before the scale is divided out. For example, on a screen 1080 high with a y
        // scale of 1.5, screen y 80 becomes 1000 and then 666.67.
        point.y = Screen.height - point.y;

        var mat = G.UiMgr.GetScaleMatrix();
        {
            // A zero scale term is left out of the division, and the coordinate is kept as it is.
            if(mat[0, 0] != 0)
                point.x = point.x / mat[0, 0];
            if(mat[1, 1] != 0)
                point.y = point.y / mat[1, 1];
        }

        return point;
    }

    /// <summary>
    /// Does the same conversion for a 3D point; z is dropped.
    /// </summary>
    public static Vector2 ScreenToGUIPoint(Vector3 vec3)
    {
        var point = new Vector2(vec3.x, vec3.y);
        point.y = Screen.height - point.y;

        var mat = G.UiMgr.GetScaleMatrix();
        {
            if(mat[0, 0] != 0)
                point.x = point.x / mat[0, 0];
            if(mat[1, 1] != 0)
                point.y = point.y / mat[1, 1];
        }

        return point;
    }
    #endregion

    #region Following method is for Call Page will change
    // Add a page to mModalPageList
    private void _AddModalWindow(UiPage page)
    {
        mModalPageList.Add(page);
    }

    // remove a page from mModalpageList
    /// <summary>
    /// If your Page's OnClose method been invoking,but you are not want to go modal. you can call this
    /// </summary>
    /// <param name="page"></param>
    private void _DelModalWindow(UiPage page)
    {
        mModalPageList.Remove(page);
    }

    // true if the Window is a modal window
    private bool _IsModalWindow(UiPage page)
    {
        return mModalPageList.Contains(page);
    }
    #endregion

    #region Process Case
    public virtual void Update(float deltaTime)
    {
        // 1. process manager's global interface

        // cheak out
        if(!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) && IsCapture())
        {
            Debug.Log("UiManager: release capture");
            // Capture ends the frame after the left button is released, so the captured control
            // still sees the release in OnGUI, and ends even if it never handles the release.
            ReleaseCapture();
        }

        // 2. invoke every page's doUpdate
        for(int i = 0; i < mUiPageList.Count; i++)
            mUiPageList[i].DoUpdate(deltaTime);

        // Keys claimed through AddProcessSpecilKey are cleared here, after every page's DoUpdate,
        // so each claim lasts until the next Update.
        mProcessSpecilKey.Clear();
    }

    public virtual void OnGUI()
    {
        // process event & update child state
        if(Event.current.type == EventType.Repaint)
        {
            // Window reordering and page sorting happen only on Repaint, so the order stays the
            // same for the other events until the next Repaint.
            if(mIsNeedBringWindowToTop)
            {
                GUI.BringWindowToFront(mBringTopWindowId);
                mIsNeedBringWindowToTop = false;
                mBringTopWindowId = 0;
            }

            if(mUiPageList.Count > 1)
                PageSort_Insert(mUiPageList);
        }

        UseSkin();
        G.UiMgr.SetupScaleMatrix();

        // invoke every page's doGUI()
        int i = 0;
        // Modal pages are left out of the z-ordered pass, so each is drawn only once, after all
        // the other pages.
        if(mIsModal)
        {
            for(i = 0; i < mUiPageList.Count; i++)
            {
                if(_IsModalWindow(mUiPageList[i]))
                    continue;

                mUiPageList[i].DoGUI();
            }
            // Modal窗口特殊处理，显示链最后的ModalPage在顶层
            for(i = 0; i < mModalPageList.Count; i++)
                mModalPageList[i].DoGUI();
        }
        else
        {
            for(i = 0; i < mUiPageList.Count; i++)
                mUiPageList[i].DoGUI();
        }
    }

    // insert
    void PageSort_Insert(List<UiPage> pageList)
    {
        // A stable insertion sort by ascending mZOrder, done in place, so lower values draw first
        // and equal values keep their order. For example, orders 2, 1a, 1b become 1a, 1b, 2.
        int count = pageList.Count;
        int i = 0;
        int j = 0;
        UiPage page = null;
        for(i = 0; i < count; i++)
        {
            page = pageList[i];
            j = i;
            while(j > 0 && page.mZOrder < pageList[j - 1].mZOrder)
            {
                pageList[j] = pageList[j - 1];
                j--;
            }

            pageList[j] = page;
        }
    }
    #endregion

    #region Ui Mouse Capture
    // capture
    public virtual void SetCapture(UiControl ui)
    {
        // A later call replaces the captured control. Update releases the capture once the left
        // button is neither held nor just released.
        mCaptureCtrl = ui;
    }
    public virtual UiControl GetCapture()
    {
        return mCaptureCtrl;
    }
    public virtual bool IsCapture()
    {
        return mCaptureCtrl != null;
    }
    public virtual void ReleaseCapture()
    {
        mCaptureCtrl = null;
    }
    #endregion

    #region Ui Focus
    public virtual UiControl GetFocus()
    {
        return mFocusCtrl;
    }
    public virtual void SetFocus(UiControl ctrl)
    {
        mFocusCtrl = ctrl;
    }
    #endregion

    #region Ui process key

    public virtual void AddProcessSpecilKey(int key)
    {
        mProcessSpecilKey.Add(key);
    }
    /// <summary>
    /// True until some control claims the key through AddProcessSpecilKey; the claims are cleared
    /// after every page's DoUpdate in Update.
    /// </summary>
    public virtual bool CanProcessSpecilKey(int key)
    {
        return !mProcessSpecilKey.Contains(key);
    }

    #endregion

    #region sort
    [Serializable]
    public class UiPageOrderComparer : System.Collections.IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Orders pages by ascending mZOrder, the same order as PageSort_Insert. Both arguments
        /// must be UiPage instances.
        /// </summary>
        public virtual int Compare(object a, object b)
        {
            UiPage c1 = a as UiPage;
            UiPage c2 = b as UiPage;

            if(c1.mZOrder == c2.mZOrder)
                return 0;

            if(c1.mZOrder > c2.mZOrder)
                return 1;
            else
                return -1;
        }

        #endregion



    }
    #endregion

    public virtual void Main()
    {

    }
}
