/*
 * Keeps a single registry of UI panels keyed by panel number, along with the sprite atlases
 * collected during Awake. OpenUI shows a panel that is already registered, or otherwise loads
 * prefab "UI/UInnn" and adds the component of the same name. CloseUI only hides the panel and
 * fires a one-shot close callback; DestroyUI removes both the object and the registry entry. The
 * OpenUInnn helpers open a panel and then cast its entry so they can pass data in. NewHandMode
 * handles tutorial steps by moving targets onto the NewHand layer, limiting the UI camera's event
 * mask to one layer, and placing looping effects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeTec.DesignPattern;


/// <summary>
/// UI 管理类
///     set:
///         Item Sprite
///     UI Manage
///         OpenUI
///         LoadUI
///         DestroyUI
///         SetUICloseEvt
///     NewHandEffect
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
    /// <summary>
    /// Holds the manager's own GameObject, which ThisGameObject exposes.
    /// </summary>
    private GameObject mThisGameObject;

    private UICamera mUIRootCamera;

    /// <summary>
    /// NameToLayer returns a layer index, not a bit mask, which is why SetUICameraMaskLayer shifts
    /// this value with 1 &lt;&lt; layer.
    /// </summary>
    private LayerMask mNewHandLayer;// NewHand layer
    private LayerMask mDefaultLayer;// Default layer

    /// <summary>
    /// Key is the panel number (76 for UI076). An entry means the panel is loaded; after CloseUI it
    /// may be hidden.
    /// </summary>
    private Dictionary<int, Component> mComAy = new Dictionary<int, Component>();

    /// <summary>
    /// Maps atlas name to atlas. It is filled once from the "Atlas" prefab and read through
    /// GetAtlas.
    /// </summary>
    private Dictionary<string, UIAtlas> mAtlasAy = new Dictionary<string, UIAtlas>();

    public bool IsStagePerfectPrize
    {
        get;
        set;
    }

    void Awake()
    {
        this.mThisGameObject = this.gameObject;
        this.mDefaultLayer = LayerMask.NameToLayer("Default");
        this.mNewHandLayer = LayerMask.NameToLayer("NewHand");
        
        // Every loaded panel is parented under this camera, and its event mask drives the tutorial
        // input lock, so mUIRootCamera must be set here for LoadUI and SetUICameraMaskLayer to
        // work.
        GameObject uiCameraObj = GameObject.Find("UI Root/Camera");
        if (uiCameraObj)
        {
            this.mUIRootCamera = uiCameraObj.GetComponent<UICamera>();
        }
        //加载图集
        this.LoadAtlas("Atlas");
    }

    protected override void OnDestroyInst()
    {
        mComAy.Clear();
        mAtlasAy.Clear();
    }


    /// <summary>
    /// 把图集加载进来
    /// </summary>
    /// <param name="name"></param>
    private void LoadAtlas(string name)
    {
        // The prefab at "Atlas/<name>" is instantiated only so its sprites can be read for the
        // atlas references they hold.
        GameObject go = Instantiate(Resources.Load("Atlas/" + name)) as GameObject;
        UISprite[] spArray = go.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < spArray.Length; i++)
        {
            // Several sprites can share one atlas. The first sprite seen registers the atlas, and
            // later sprites with the same atlas name are skipped.
            if (!mAtlasAy.ContainsKey(spArray[i].atlas.name))
            {
                mAtlasAy.Add(spArray[i].atlas.name, spArray[i].atlas);
            }
        }
        // Only the atlas references were needed from the instance, and they remain in mAtlasAy
        // after it is destroyed.
        Destroy(go);//最后删除Item物体
    }

    #region New Hand 个别处理相关

    /// <summary>
    /// 设置Cube的Layer
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="layer"></param>
    private void SetCubeNewHandLayer(int x, int y, LayerMask layer)
    {
        GameObject cubeGO = MonoSingleton<CubeManager>.Inst.GetAnimalGameObject(x, y);
        // When no cube exists at (x, y), neither the cube's layer nor the camera mask is changed.
        if (cubeGO)
        {
            cubeGO.layer = layer;
            // The camera is set to receive events only on the layer just given to the cube.
            this.SetUICameraMaskLayer(layer);
        }
    }

    private void SetLoopEffectOnGameObject(int uiNO, string effectName, float x, float y)
    {
        Component com = GetUIComponent(uiNO);
        // If panel uiNO is not loaded, no effect is placed.
        if (com)
        {
            MonoSingleton<EffectManager>.Inst.SetLoopEffect(effectName, com.gameObject, new Vector3(x, y));
        }
    }

    /// <summary>
    /// 把GameObject的Cube坐标转换为XY坐标
    /// </summary>
    /// <param name="indx"></param>
    /// <param name="indy"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void ChangeCubeToXY(int indx, int indy, out float x, out float y)
    {
        // Columns move right and rows move down. For example, indx = 2 and indy = 1 give x = ORGX
        // + 2·CUBEWIDTH and y = ORGY − CUBEWIDTH.
        x = GConst.ORGX + GConst.CUBEWIDTH * indx;
        y = GConst.ORGY - GConst.CUBEWIDTH * indy;
    }
    #endregion

    /// <summary>
    /// 设置UI Camera的Mask
    /// </summary>
    /// <param name="layer"></param>
    public void SetUICameraMaskLayer(LayerMask layer)
    {
        // This replaces the entire mask with one bit, so only that single layer receives UI events
        // afterwards.
        this.mUIRootCamera.eventReceiverMask = 1 << layer;
    }

    public UIAtlas GetAtlas(string atlasName)
    {
        if (mAtlasAy == null) {
            return null;
        }
        // An unknown atlas name returns null, and the sprite setters below assign that null to
        // sprite.atlas.
        if (!mAtlasAy.ContainsKey(atlasName)) {
            return null;
        }
        return mAtlasAy[atlasName];
    }

    public GameObject ThisGameObject
    {
        get
        {
            return mThisGameObject;
        }
    }

    /// <summary>
    /// 打开某个UI
    /// </summary>
    /// <param name="index">UI Number</param>
    /// <returns></returns>
    public void OpenUI(int index, params object[] args)
    {
        // A panel that is already loaded receives args through Show(true, args). On first open,
        // args go to ReSetTransform inside LoadUI instead.
        if (this.mComAy.ContainsKey(index))
        {
            (this.mComAy[index] as BaseUI).Show(true, args);
        }
        else
        {
            LoadUI(index, args);
        }
        // This switch runs after either branch, so UI054's head-picture callback is assigned
        // again, replacing the old one, each time panel 54 is opened.
        switch (index) {
            case 54: {
                (this.mComAy[index] as UI054).HeadPicChangeEvt = new OnHeadPicChangeEvt(this.HandleHeadPicUpdate);
            } break;
        }
    }

    public void CloseAllUI()
    {
        // Effects are cleared before the panels are destroyed.
        MonoSingleton<EffectManager>.Inst.CleanUsingEffect();
        MonoSingleton<EffectManager>.Inst.CleanITweenEffect();

        // The keys are copied first because DestroyUI removes entries, and removing from a
        // Dictionary while enumerating it would throw.
        int[] uiNOAy = this.mComAy.Keys.ToArray();
        for (int i = 0; i < uiNOAy.Length; i++)
        {
            DestroyUI(uiNOAy[i]);
        }
        // Resets the camera mask so that a tutorial input lock does not outlive the panels.
        this.SetUICameraMaskLayer(mDefaultLayer);
    }

    /// <summary>
    /// 关闭某个UI
    /// </summary>
    /// <param name="index">UI Number</param>
    public void CloseUI(int index)
    {
        // An unknown number does nothing. A known panel is only hidden, and its object and entry
        // stay so the next OpenUI can reuse it.
        if (this.mComAy.ContainsKey(index))
        {
            (this.mComAy[index] as BaseUI).Show(false);
            // The close callback runs once and is then cleared, so it must be set again with
            // SetUICloseEvt before each later close.
            if ((this.mComAy[index] as BaseUI).CloseEvt != null) {
                (this.mComAy[index] as BaseUI).CloseEvt();
                (this.mComAy[index] as BaseUI).CloseEvt = null;
            }

        }
    }

    /// <summary>
    /// 设置UI关闭时的回调
    /// </summary>
    public void SetUICloseEvt(int index, UIFunction closeEvt)
    {
        // This takes effect only when the panel is already loaded, so it has to be called after
        // OpenUI.
        if (this.mComAy.ContainsKey(index))
        {
            (this.mComAy[index] as BaseUI).CloseEvt = closeEvt;
        }
    }

    /// <summary>
    /// 销毁某个UI
    /// </summary>
    /// <param name="index">UI Number</param>
    public void DestroyUI(int index)
    {
        if (this.mComAy.ContainsKey(index))
        {
            // Once the entry is removed, the next OpenUI for this number loads a fresh instance
            // from the prefab.
            Destroy((this.mComAy[index] as BaseUI).gameObject);
            this.mComAy.Remove(index);
        }
    }

    /// <summary>
    /// 载入某个UI
    /// </summary>
    /// <param name="index">UI Number</param>
    /// <param name="args">传递参数</param>
    /// <returns></returns>
    public void LoadUI(int index, params object[] args)
    {
        // "{0:000}" pads to three digits; for example, 7 becomes "UI007", which is used as the
        // prefab path "UI/UI007", the object name and the component type name.
        string resName = string.Format("UI{0:000}", index);
        GameObject go = Instantiate(Resources.Load("UI/" + resName)) as GameObject;
        if (go == null)
        {
            return;
        }
        go.name = resName;
        // Local positions set later (OpenUI041, OpenUI048, OpenUI050) are measured relative to
        // this camera.
        go.transform.parent = this.mUIRootCamera.transform;
        // The component is added by its type name, so each panel class has to be named UInnn to
        // match its number and derive from BaseUI.
        Component com = go.AddComponent(resName);
        if (com == null)
        {
            return;
        }
        (com as BaseUI).ReSetTransform(args);
        // Dictionary.Add throws on a duplicate key. OpenUI calls LoadUI only for numbers that are
        // not yet registered, so a direct call for a loaded number would throw.
        this.mComAy.Add(index, com);
    }

    /// <summary>
    /// 获取某个UI的 Component 实例
    /// </summary>
    public Component GetUIComponent(int index)
    {
        // Returns null for a panel that is not loaded; callers check the result with Unity's bool
        // conversion.
        if (mComAy.ContainsKey(index))
        {
            return this.mComAy[index];
        }
        return null;
    }

    /// <summary>
    /// Negative step numbers remove effects and undo layer changes, while positive ones set up a
    /// highlight. Numbers not listed do nothing. indx and indy default to −1, meaning no cube.
    /// </summary>
    public void NewHandMode(int no, int indx = -1, int indy = -1)
    {
        Component _com;
        float _x = 0f, _y = 0f;
        switch (no)
        {
            case -1:
                MonoSingleton<EffectManager>.Inst.DelAllLoopEffect();
                break;
            case -3://Exit New Hand -- Stage1
                MonoSingleton<EffectManager>.Inst.DelAllLoopEffect();
                // Puts UI008's stage button back on the default layer and restores full input.
                _com = this.GetUIComponent(8);
                if (_com)
                {
                    (_com as UI008).FirstStageBtn.layer = this.mDefaultLayer;
                }
                this.SetUICameraMaskLayer(mDefaultLayer);
                break;

            case -4://Exit New Hand -- Stage1
                MonoSingleton<EffectManager>.Inst.DelAllLoopEffect();
                // Does the same as case −3, but for UI007's start button.
                _com = this.GetUIComponent(7);
                if (_com)
                {
                    (_com as UI007).StartBtn.layer = this.mDefaultLayer;
                }
                this.SetUICameraMaskLayer(mDefaultLayer);
                break;
            case -5:
                // Both coordinates must be 0 or more for the cube to be returned to the default
                // layer; the camera mask is not changed here.
                if (indx > -1 && indy > -1)
                {
                    SetCubeNewHandLayer(indx, indy, mDefaultLayer);
                }
                MonoSingleton<EffectManager>.Inst.DelAllLoopEffect();
                break;
            case -9:
                MonoSingleton<EffectManager>.Inst.DelAllLoopEffect();
                break;

            case 1:
                _com = this.GetUIComponent(8);
                if (_com)
                {
                    // UI008's stage button goes onto the NewHand layer and the camera mask is
                    // narrowed to that layer, so only this button answers touches until case −3.
                    MonoSingleton<EffectManager>.Inst.SetLoopEffect("E032", _com.gameObject, new Vector3(-94, -303 - 108));
                    (_com as UI008).FirstStageBtn.layer = this.mNewHandLayer;
                    this.SetUICameraMaskLayer(mNewHandLayer);
                }
                break;
            case 2:
                _com = this.GetUIComponent(7);
                if (_com)
                {
                    // Only the effect is placed here, with no layer or camera change.
                    MonoSingleton<EffectManager>.Inst.SetLoopEffect("E032", (_com as UI007).StageInfoObj, new Vector3(0, -85 - 108));
                }
                break;
            case 3:
                this.SetLoopEffectOnGameObject(1, "E040", -180, 268 + 108);
                break;
            case 4:
                // Without valid cube indices, _x and _y remain 0, so the effect lands at (0, 0) on
                // panel 1.
                if (indx > -1 && indy > -1)
                {
                    this.SetCubeNewHandLayer(indx, indy, mNewHandLayer);
                    this.ChangeCubeToXY(indx, indy, out _x, out _y);
                }
                this.SetLoopEffectOnGameObject(1, "E032", _x, _y);
                break;
            case 7:
                this.SetLoopEffectOnGameObject(1, "E040", -80, 312 + 108);
                break;
            case 8:
                this.SetLoopEffectOnGameObject(1, "E040", 218, 177 + 108);
                break;
            case 10:
                // Places three looping effects on panel 1 together.
                this.SetLoopEffectOnGameObject(1, "E040", -186, 262 + 108);
                this.SetLoopEffectOnGameObject(1, "E040", -90, 192 + 108);
                this.SetLoopEffectOnGameObject(1, "E040", -30, 192 + 108);
                break;
        }
    }

    /// <summary>
    /// Uses the indexer directly, so panel 8 must already be loaded.
    /// </summary>
    public void HandleUnlock(ushort mapNO)
    {
        (this.mComAy[8] as UI008).HandleUnlock(mapNO);
    }

    /// <summary>
    /// Panel 1 must already be loaded; the countdown is turned on after the game panel is reset.
    /// </summary>
    public void ReStartGame() 
    {
        (this.mComAy[1] as UI001).InitGame();
        MonoSingleton<RoundManager>.Inst.EnableCountDown(true);
    }

    /// <summary>
    /// 设置UI Texture 至物件
    /// </summary>
    /// <param name="obj">物件</param>
    /// <param name="tt">Texture</param>
    public void SetUITexture(GameObject obj, Texture tt)
    {
        // The bool test on a Unity object is false both for null and for destroyed objects.
        if (!obj)
            return;

        UITexture uitt = obj.GetComponent<UITexture>();
        SetUITexture(uitt, tt);
        // With a null texture, the overload below keeps the old texture, and the object is only
        // hidden.
        if (tt == null)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// 更新UITexture 的texture
    /// </summary>
    /// <param name="uitt">目标UITexture </param>
    /// <param name="tt">新 Texture </param>
    public void SetUITexture(UITexture uitt, Texture tt)
    {
        // If either argument is null, nothing is changed.
        if (uitt != null && tt != null)
        {
            uitt.mainTexture = tt;
        }
    }

    /// <summary>
    /// 设置目标任务图标
    /// </summary>
    public void SetStageTargetGridSprite(UISprite sprite, ushort kind)
    {
        if (sprite == null) {
            return;
        }
        sItemType _it = GData.Inst.Item(kind);
        // An item with ID 0 gets an empty sprite name, so it shows nothing.
        if (_it.ID == 0)
        {
            sprite.spriteName = string.Empty;
            return;
        }
        // Kinds 3000 to 3499 come from animalAtlas with a "floor" prefix, and all other kinds come
        // from IconAtlas with "icon". For example, Icon 7 gives "floor007" or "icon007".
        if (kind >= 3000 && kind < 3500)//这里往前检查过，是 floor atlas
        {
            sprite.atlas = GetAtlas("animalAtlas");
            sprite.spriteName = string.Format("floor{0:000}", _it.Icon);
        }
        else
        {
            sprite.atlas = GetAtlas("IconAtlas");
            sprite.spriteName = string.Format("icon{0:000}", _it.Icon);
        }
    }

    public void SetItemSprite(UISprite sprite, ushort id)
    {
        if (sprite == null) {
            return;
        }
        sItemType _it = GData.Inst.Item(id);
        // Here IDs 3000 to 3999 select animalAtlas, and there is no check for ID 0.
        if (id >= 3000 && id < 4000)
        {
            sprite.atlas = GetAtlas("animalAtlas");
            sprite.spriteName = string.Format("floor{0:000}", _it.Icon);
        }
        else
        {
            sprite.atlas = GetAtlas("IconAtlas");
            sprite.spriteName = string.Format("icon{0:000}", _it.Icon);
        }
    }


    /// <summary>
    /// 设置头像专用的方法
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="kind"></param>
    public void SetHeadPicSprite(UISprite sprite, int kind)
    {
        if (sprite == null) {
            return;
        }
        // The atlas is left as it is and only the name is shifted by 400; for example, kind 5
        // becomes "icon405".
        kind += 400;
        sprite.spriteName = string.Format("icon{0:000}", kind);
    }

    /// <summary>
    /// 处理玩家ID更改的函数
    /// </summary>
    public void HandleUpdateHeroCode()
    {
        // Panels are updated only if loaded, which includes loaded panels that are currently
        // hidden.
        if (this.mComAy.ContainsKey(19))
        {
            (this.mComAy[19] as UI019).HeroCode = GPlayer.Inst.ID;
        }
        if (this.mComAy.ContainsKey(22))
        {
            (this.mComAy[22] as UI022).HeroCode = GPlayer.Inst.ID;
        }
    }

    public void UI008HandleStageEnd(int stageNo, uint score, bool autoNext = false)
    {
        // OpenUI loads panel 8 if it is missing, so the indexer below finds the entry whenever
        // loading succeeded.
        this.OpenUI(8);
        (this.mComAy[8] as UI008).HandleStageEnd(stageNo, score, autoNext);
    }

    #region 统一处理的界面提示

    public void OpenUI010(uint textNo, bool isHappy = true)
    {
        // Despite the name, no panel is opened; a centred message is shown through GMessage.
        GMessage.Inst.ShowCentralMsg(textNo, isHappy);
    }

    public void OpenUI021(int pos, OnBuySuccessEvent evt = null) {
        this.OpenUI(21);
        (this.mComAy[21] as UI021).ShopPosition(pos, evt);
    }

    //打开SP道具界面
    public void OpenUI025(ushort stageNo) {
        this.OpenUI(25);
        (this.mComAy[25] as UI025).SetStageNo(stageNo);
    }
    //打开落敗界面
    public void OpenUI026(ushort stageNo)
    {
        this.OpenUI(26);
        (this.mComAy[26] as UI026).SetStageNo(stageNo);
    }
    //打开关卡额外积分的界面
    public void OpenUI027(ushort stageNo, string value)
    {
        this.OpenUI(27);
        (this.mComAy[27] as UI027).SetScore(stageNo, value);
    }
    //打开第一关番茄酱的界面
    public void OpenUI029(ushort stageNO)
    {
        this.OpenUI(29);
        (this.mComAy[29] as UI029).SetBoss(stageNO);
    }

    //打开论坛界面
    public void OpenUI030() {
        // The panel opens only when GAME_FIRM is Tw; on other builds the call does nothing.
        if (GConst.GAME_FIRM == eFirm.Tw) {
            MonoSingleton<UIManager>.Inst.OpenUI(30);
        }
    }

    //打开金币界面
    public void OpenUI041(float x, float y, uint textNo)
    {
        // The position is applied after opening, in local coordinates under the UI camera.
        this.OpenUI(41);
        (this.mComAy[41] as UI041).gameObject.transform.localPosition = new Vector3(x, y);
        (this.mComAy[41] as UI041).SetText(textNo);
    }

    /// <summary>
    /// 动画效果进入第三关
    /// </summary>
    /// <param name="modeNo">当前对应第Ｎ关的flagNo（0-9）</param>
    public void OpenUI045(int modeNo)
    {
        this.OpenUI(45);
        (this.mComAy[45] as UI045).SetMode(modeNo, true);
    }
    //打开紫色爱心界面
    public void OpenUI048(float x, float y, uint textNo)
    {
        this.OpenUI(48);
        (this.mComAy[48] as UI048).gameObject.transform.localPosition = new Vector3(x, y);
        (this.mComAy[48] as UI048).SetText(textNo);
    }
    //打开第ｘ关prize界面
    public void OpenUI050(float x, float y, uint textNo)
    {
        this.OpenUI(50);
        (this.mComAy[50] as UI050).gameObject.transform.localPosition = new Vector3(x, y);
        (this.mComAy[50] as UI050).SetText(textNo);
    }
    //打开关卡信息界面
    public void OpenUI052(ushort stageNo, string value)
    {
        this.OpenUI(52);
        (this.mComAy[52] as UI052).SetData(stageNo, value);
    }

    //打开奖品界面
    public void OpenUI076(sItemAy[] itemAy) {
        // The panel is opened first so that the UI076 entry exists before its slots are filled.
        this.OpenUI(76);
        (this.mComAy[76] as UI076).ShowPrize(itemAy);
    }
    #endregion

    /// <summary>
    /// 更新当前钻石＆金币的值
    /// </summary>
    public void HandleMoneyUpdate()
    {
        // Refreshes whichever of panels 8, 18 and 13 are loaded, including hidden ones.
        if (this.mComAy.ContainsKey(8))
        {
            (this.mComAy[8] as UI008).OnUpdateInfo();
        }
        if (this.mComAy.ContainsKey(18))
        {
            (this.mComAy[18] as UI018).OnUpdateInfo();
        }
        if (this.mComAy.ContainsKey(13)) {
            (this.mComAy[13] as UI013).OnUpdateInfo();
        }
    }

    /// <summary>
    /// 更新头像
    /// </summary>
    public void HandleHeadPicUpdate()
    {
        if (this.mComAy.ContainsKey(8))
        {
            (this.mComAy[8] as UI008).OnUpdateInfo();
        }
        if (this.mComAy.ContainsKey(19))
        {
            (this.mComAy[19] as UI019).DoChangeHeadPic();
        }
    }

    /// <summary>
    ///更新道具的个数
    /// </summary>
    public void HandleItemNumUpdate()
    {
        if (this.mComAy.ContainsKey(1))
        {
            (this.mComAy[1] as UI001).OnUpdateInfo();
        }
    }

    /// <summary>
    /// 更新香蕉所需要的时间
    /// </summary>
    public void HandleTimeUpdate()
    {
        if (this.mComAy.ContainsKey(8))
        {
            (this.mComAy[8] as UI008).UpdateBananaInfo();
        }
    }

    public void HandleSetName(string name)
    {
        // The two name panels are destroyed rather than hidden, then tutorial step 0 starts and
        // the name is saved.
        MonoSingleton<UIManager>.Inst.DestroyUI(4);         //设置名字 关闭
        MonoSingleton<UIManager>.Inst.DestroyUI(33);        //设置名字 通告 关闭

        MonoSingleton<NewHandManager>.Inst.StartStep(0);//设置名字后开启 梦之旅
        GPlayer.Inst.Name = name;
        GameDataManager.Inst.Save();
    }
    /// <summary>
    /// 是否打开了该界面
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public bool IsUIVisible(int no)
    {
        if (!mComAy.ContainsKey(no))
        {
            return false;
        }
        // activeSelf is the panel's own flag and does not take inactive parents into account.
        return mComAy[no].gameObject.activeSelf;
    }

    public LayerMask NewHandLayer
    {
        get
        {
            return this.mNewHandLayer;
        }
    }
    public LayerMask DefaultLayer
    {
        get
        {
            return this.mDefaultLayer;
        }
    }
    /// <summary>
    /// 介面編號 (UI021 - UI029)
    /// </summary>
    public enum UIPanel
    {
        /// <summary>
        /// Each value is a panel number as used for mComAy keys and prefab names; for example,
        /// UI_STAGE = 8 corresponds to UI008.
        /// </summary>
        UI_INFO = 1,
        UI_HELP = 5,
        UI_STAGE = 8,
        UI_STAGE_INFO = 9,
        UI_SHOP = 13,
        UI_BUY_ITEM = 21,
        UI_INVITE = 22,
        UI_TV = 24,
        UI_BUY_TIME = 25,
        UI_FAIL = 26,
        UI_PAUSE = 31,
    }
}
