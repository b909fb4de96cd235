/*
 * Drives the level-select scene: it builds the level map from saved progress, pages it
 * horizontally, and opens overlay panels for settings, about, language, tips, play-time rewards
 * and the out-of-stamina prompt. Start marks each level button as done, current or locked,
 * restores the page of the last played level, wires the buttons, and then either starts a cinema
 * or checks for rewards. Most UI buttons share one handler, event_btnUi, which dispatches on the
 * pressed button's name, so prefab object names are part of how the code works. Persistent state
 * lives on the Utils singleton and is written with saveData. A level launch waits one second and
 * then loads the "game" scene.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Umeng;
public class level : MonoBehaviour
{
    public Transform layer_ui,layer_map,layer_phy;
    int w = 4, h = 2;
    /// <summary>
    /// Current page as a non-positive offset: page j is stored as -j, and the map's "data" node is
    /// moved to m_index * 19.2 on X, so page 2 sits at -38.4.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// True while a panel or a level launch is in progress. Swipes are ignored while it is set, and
    /// Update syncs the settings sliders only while it is set and the settings layer exists.
    /// </summary>
    public bool m_showLayer = false;
    /// <summary>
    /// Set in Start so other scripts can reach this scene's instance.
    /// </summary>
    public static level m_instance;
    /// <summary>
    /// Play-time text, found by its "playtime" tag. When it is present, Update writes the formatted
    /// saved play time into it each frame.
    /// </summary>
    private tk2dTextMesh m_playtime=null;
    /// <summary>
    /// Created once, on the first settings press; after that it is only hidden and shown again.
    /// </summary>
    private GameObject layer_setting=null;
    /// <summary>
    /// Selected about entry, 0 to 4, matching the buttons "btn_0" to "btn_4".
    /// </summary>
    private int m_aboutIndex=0;
    /// <summary>
    /// Index into data.curPageLenth of the chapter shown in the tip panel.
    /// </summary>
    private int m_curSelectTipPageId=0;
    /// <summary>
    /// Holds whichever other overlay (about, language, tip, play time or out of stamina) was opened
    /// last. Opening another replaces the reference, and the exit buttons destroy the one it points
    /// to.
    /// </summary>
    private GameObject layer_common=null;
    /// <summary>
    /// The level button pressed last in startGame. adsToGame reads its position for the launch
    /// effect, so startGame must set it first.
    /// </summary>
    [HideInInspector]
    public GameObject m_useLevelButton;
    // Use this for initialization
    void Start()
    {
        m_instance = this;
        // "tag2" marks the current level, and initLevelButtons turns it on again when it finds
        // such a level.
        layer_map.FindChild("data/tag2").transform.gameObject.SetActive(false);
        // The m_useMainMusic flag is consumed once: when it is set, it is cleared and the music
        // already playing is left alone; otherwise track 5 starts.
        if (Utils.m_instance.m_useMainMusic)
        {
            Utils.m_instance.m_useMainMusic = false;
        }
        else
        {
            audionlogic.m_instance.PlayMusic(5);
        }
        
        // Must run before anything looks up level buttons by their "debug" names, because this
        // call renames them from plain indices.
        initLevelButtons();

        // Clamps the stored level to the last valid index, so with MAXLevel 40 a stored 45 becomes
        // 39.
        if (Utils.m_instance.m_cruPlayLevel >= data.MAXLevel)
            Utils.m_instance.m_cruPlayLevel = data.MAXLevel - 1;
        // Returns to page 0 unless m_xuyanState is set and a level has been played. Otherwise the
        // page holding m_lastPlayLevel is found by walking the same page layout that
        // initLevelButtons uses.
        if (!Utils.m_instance.m_xuyanState || Utils.m_instance.m_lastPlayLevel == -1)
            m_index = 0;
        else
        {
            // pageStart is the first global level index of page j, formed as a running sum of page
            // lengths. With page lengths {10, 12}, page 1 covers indices 10 to 21.
            int pageStart = 0;
            for (int j = 0; j < data.curPageLenth.Length; j++)
            {
                for (int i = 0; i < data.curPageLenth[j]; i++)
                {
                    int index = i + pageStart;
                    if (Utils.m_instance.m_lastPlayLevel == index)
                    {
                        // The break leaves only the inner loop. The outer loop keeps going but
                        // cannot match again, since each index belongs to one page only. For
                        // lastPlayLevel 15 with pages {10, 12}, j is 1 and m_index becomes -1.
                        m_index = -j;
                        break;
                    }
                }
                pageStart = pageStart + data.curPageLenth[j];
            }
        }
        // A zero-length tween places the map at once. The 19.2 step per page is the same one
        // updatePage uses.
        layer_map.FindChild("data").DOMoveX(m_index * 19.2f, 0f);

        layer_ui.transform.FindChild("RT/data/btn_setting").GetComponent<tk2dButton>().ButtonPressedEvent+=event_setting;
        layer_ui.transform.FindChild("RT/data/btn_teach").GetComponent<tk2dButton>().ButtonPressedEvent += event_rePlayTeach;

        // The left arrow calls moveR, which steps toward page 0, and the right arrow calls moveL,
        // which steps to the next page, because the map slides opposite to the view.
        layer_ui.transform.FindChild("CC/btn_L").GetComponent<tk2dButton>().ButtonPressedEvent += moveR;
        layer_ui.transform.FindChild("CC/btn_R").GetComponent<tk2dButton>().ButtonPressedEvent += moveL;

        // Both arrows bob 0.3 units inward and back every 0.5 s, with no end.
        layer_ui.transform.FindChild("CC/btn_L").transform.DOMoveX(layer_ui.transform.FindChild("CC/btn_L").transform.position.x + 0.3f, 0.5f)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        layer_ui.transform.FindChild("CC/btn_R").transform.DOMoveX(layer_ui.transform.FindChild("CC/btn_R").transform.position.x - 0.3f, 0.5f)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        // Every tk2dButton under "BC", including inactive ones, is routed to event_btnUi.
        initGameCommonBtn(layer_ui.transform.FindChild("BC").transform);
        // Seeds lastindex so that the first page step plays the page sound only if the page really
        // changes.
        lastindex = m_index;

        // Clears the replay flag that event_rePlayTeach set before it loaded the game scene.
        Utils.m_instance.m_rePlayTeach = false;
        updateArrow();

        layer_map.FindChild("data/tag").transform.gameObject.SetActive(false);
        // The "tag" marker is shown only for a replayed level below the furthest unlocked one. It
        // is looked up by the "debug" name that initLevelButtons gives each level button, so this
        // must run after that renaming.
        if(Utils.m_instance.m_lastPlayLevel!=-1 && Utils.m_instance.m_lastPlayLevel!=Utils.m_instance.m_saveMaxLevel)
            if (layer_map.FindChild("data/debug" + Utils.m_instance.m_lastPlayLevel))
            {
                layer_map.FindChild("data/tag").transform.gameObject.SetActive(true);
                layer_map.FindChild("data/tag").transform.position = new Vector3(layer_map.FindChild("data/debug" + Utils.m_instance.m_lastPlayLevel).transform.position.x, layer_map.FindChild("data/debug" + Utils.m_instance.m_lastPlayLevel).transform.position.y, layer_map.FindChild("data/tag").transform.position.z);
                
            }

        Iap.m_instance.initData();
        // When an object tagged "playtime" exists, a reward effect is placed 0.1 above it and
        // parented to it, so the effect follows the text.
        if (GameObject.FindGameObjectWithTag("playtime")) {
            m_playtime=GameObject.FindGameObjectWithTag("playtime").GetComponent<tk2dTextMesh>();
            var effs = GameObject.Instantiate(Utils.m_instance.load("newversion/reward"));
            effs.transform.position = new Vector3(m_playtime.transform.position.x, m_playtime.transform.position.y + 0.1f, m_playtime.transform.position.z);
            effs.transform.parent = m_playtime.transform;
        }
        
        // Until the level-select teaching has been seen, cinema 33 is shown and m_showLayer blocks
        // swipes. The reward check runs only once the teaching is done.
        if (!Utils.m_instance.m_save_playLevelTeach)
        {
            m_showLayer = true;
            Utils.m_instance.loadCinema(33);
        }
        else {
            haveRewards();
        }
    }
    /// <summary>
    /// Opens the play-time reward panel when the saved play time has reached at least one of the
    /// five thresholds in column 0 of data.rewardData and that reward is not yet taken. With a play
    /// time of 700 and thresholds of 600 and 1200, only entry 0 can qualify.
    /// </summary>
    public void haveRewards() {
        bool have = false;
        for (int i = 0; i < 5; i++) {
            if ((int)Utils.m_instance.m_save_playTime >= data.rewardData[i, 0] && !Utils.m_instance.m_save_PlayTimeReward[i]) {
                have = true;
                break;
            }
        }
        if (have) {
            loadLayer_playTime();
        }
    }
    /// <summary>
    /// Moves one of five UI buttons 14 units lower on Z and returns it; id must be 0 to 4.
    /// reSetButtonZ with the same id adds the 14 back, so the two calls must be paired or the
    /// button's depth shifts by 14 each time.
    /// </summary>
    public GameObject showButton(int id) {
        GameObject obj=null;
        switch (id) {
            case 0:
                obj = layer_ui.transform.FindChild("RT/data/btn_setting").gameObject;
                break;
            case 1:
                obj = layer_ui.transform.FindChild("BC/data/playtime").gameObject;
                break;
            case 2:
                obj = layer_ui.transform.FindChild("BC/data/btn_shop").gameObject;
                break;
            case 3:
                obj = layer_ui.transform.FindChild("BC/data/btn_buyTip").gameObject;
                break;
            case 4:
                obj = layer_ui.transform.FindChild("BC/data/btn_buyreward").gameObject;
                break;
        }
        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z - 14);
        return obj;
    }
    /// <summary>
    /// Undoes showButton for the same id by adding 14 to Z.
    /// </summary>
    public void reSetButtonZ(int id)
    {
        GameObject obj = null;
        switch (id)
        {
            case 0:
                obj = layer_ui.transform.FindChild("RT/data/btn_setting").gameObject;
                break;
            case 1:
                obj = layer_ui.transform.FindChild("BC/data/playtime").gameObject;
                break;
            case 2:
                obj = layer_ui.transform.FindChild("BC/data/btn_shop").gameObject;
                break;
            case 3:
                obj = layer_ui.transform.FindChild("BC/data/btn_buyTip").gameObject;
                break;
            case 4:
                obj = layer_ui.transform.FindChild("BC/data/btn_buyreward").gameObject;
                break;
        }
        obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z + 14);
    }
    /// <summary>
    /// Passing true includes inactive children, so buttons in hidden parts of a prefab still get
    /// the handler. Calling this twice on the same parent subscribes event_btnUi twice.
    /// </summary>
    private void initGameCommonBtn(Transform parent) {
        tk2dButton[] btns = parent.GetComponentsInChildren<tk2dButton>(true);
        for (int i = 0; i < btns.Length; i++) {
            btns[i].ButtonPressedEvent += event_btnUi;
        }
    }
    
    /// <summary>
    /// Sets the music icon from m_musicEnabled and moves the slider to value when music is enabled,
    /// or to 0 when it is disabled. It then starts track 5 or stops the music to match. The toggle
    /// path passes 1f, so turning music back on puts the slider at full.
    /// </summary>
    private void updateMusicImg(float value) {
        layer_setting.transform.FindChild("data/btn_setting_music").GetComponent<tk2dSprite>().SetSprite(Utils.m_instance.m_musicEnabled ? 33 : 28);

        layer_setting.transform.FindChild("data/Slider_music").GetComponent<tk2dUIScrollbar>().Value = Utils.m_instance.m_musicEnabled ? value : 0f;
        if (Utils.m_instance.m_musicEnabled)
        {
            audionlogic.m_instance.PlayMusic(5);
        }
        else
        {
            audionlogic.m_instance.StopMusic();
        }
    }
    /// <summary>
    /// Works like the music version but for sound, and starts or stops no audio.
    /// </summary>
    private void updateSoundImg(float value) {
        layer_setting.transform.FindChild("data/btn_setting_sound").GetComponent<tk2dSprite>().SetSprite(Utils.m_instance.m_soundEnabled ? 29 : 32);

        layer_setting.transform.FindChild("data/Slider_sound").GetComponent<tk2dUIScrollbar>().Value = Utils.m_instance.m_soundEnabled ? value : 0f;
    }
    /// <summary>
    /// Dispatches on the pressed button's GameObject name, so renaming an object in a prefab
    /// detaches it from its action with no error. Buttons created at run time carry their index in
    /// messageName, which the about and language cases read with int.Parse.
    /// </summary>
    private void event_btnUi(tk2dButton source) {
        audionlogic.m_instance.PlaySoundKeyPress();
        switch (source.name) {
            case "btn_setting_music":
                Utils.m_instance.m_musicEnabled = !Utils.m_instance.m_musicEnabled;
                updateMusicImg(1f);
                break;
            case "btn_setting_sound":
                Utils.m_instance.m_soundEnabled = !Utils.m_instance.m_soundEnabled;
                updateSoundImg(1f);
                break;
            case "btn_setting_exit":
                m_showLayer = false;
                layer_setting.gameObject.SetActive(false);
                break;
            case "btn_setting_facebook":
                ShowModule.m_instance.fbShare(null);
                break;
            case "btn_setting_twwitter":
                ShowModule.m_instance.ttShaer(null);
                break;
            case "btn_setting_email":
                ShowModule.m_instance.SendMail(null);
                break;
            case "btn_setting_about":
                loadlayer_about();
                break;
            case "btn_about_exit":
                Destroy(layer_common);
                break;
            case "btn_0":
            case "btn_1":
            case "btn_2":
            case "btn_3":
            case "btn_4":
                int id = int.Parse(source.messageName);
                // Pressing the entry that is already selected does nothing, so the fade sequence
                // does not restart.
                if (id != m_aboutIndex) {
                    m_aboutIndex = id;
                    // The five entries are spaced 72 degrees apart with an offset of 5, so entry 2
                    // turns the wheel to 5 - 144 = -139 degrees.
                    layer_common.transform.FindChild("data/rota").DORotate(new Vector3(0, 0, 5 - m_aboutIndex * 72), 0.5f);
                    showAboutInfo();
                }
                break;
            case "btn_changeLanguage":
                loadlayer_language();
                break;
            case "btn_settingLanguage_exit":
                Destroy(layer_common);
                break;
            case "txt0":
            case "txt1":
            case "txt2":
            case "txt3":
            case "txt4":
            case "txt5":
            case "txt6":
                // loadlayer_language names the language buttons "txt" + id, and these case labels
                // cover ids 0 to 6.
                int lanId = int.Parse(source.messageName);
                Utils.m_instance.m_curLanguageId = lanId;
                showCurLanguage();
                // The settings label reads the language list at an offset of maxLanLenth from the
                // id, the same lookup event_setting uses when it first builds the layer.
                layer_setting.transform.FindChild("data/btn_changeLanguage/info/mess/bar/text").GetComponent<UILabel>().text = languageConstant.s_language[Utils.m_instance.m_curLanguageId + languageConstant.maxLanLenth];
                break;
            case "btn_shop":
                Iap.m_instance.loadShop(shopId.shop);
                break;
            case "btn_buyTip":
                // If the tip purchase is already saved, the tip panel opens directly; otherwise
                // the buyTip shop opens.
                if (Utils.m_instance.m_save_buyTip)
                    loadLayer_tip();
                else
                    Iap.m_instance.loadShop(shopId.buyTip);
                break;
            case "btn_buyreward":
                Iap.m_instance.loadShop(shopId.reward);
                break;
            case "btn_tip_exit":
                m_showLayer = false;
                Destroy(layer_common);
                break;
            case "btn_nohp_exit":
                m_showLayer = false;
                Destroy(layer_common);
                break;
            case "btn_playTime":
                loadLayer_playTime();
                break;
            // The out-of-stamina panel is destroyed before the text tip is shown and the shop
            // opens.
            case "btn_nohp_toshop":
                Destroy(layer_common);
                Iap.m_instance.showTextTip("体力不足");
                Iap.m_instance.loadShop(shopId.shop);
                break;
            case "btn_showads":
                Iap.m_instance.showVideoAds();
                break;
        }
    }
    /// <summary>
    /// Builds the settings layer on first use, 10 units lower on Z than layer_ui and parented to
    /// it, with its controls set from the saved volumes. Later presses only reactivate it.
    /// m_showLayer is set first so that Update starts syncing the sliders.
    /// </summary>
    private void event_setting(tk2dButton source) {
        m_showLayer = true;
        audionlogic.m_instance.PlaySoundKeyPress();
        if (layer_setting == null)
        {
            layer_setting = GameObject.Instantiate(Utils.m_instance.load("layer/setting"));
            layer_setting.transform.parent = layer_ui.transform;
            layer_setting.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 10);
            updateMusicImg(Utils.m_instance.m_musicVolume);
            updateSoundImg(Utils.m_instance.m_soundVolume);
            layer_setting.transform.FindChild("data/btn_changeLanguage/info/mess/bar/text").GetComponent<UILabel>().text = languageConstant.s_language[Utils.m_instance.m_curLanguageId + languageConstant.maxLanLenth];
            initGameCommonBtn(layer_setting.transform);
        }
        else
            layer_setting.SetActive(true);
    }

    /// <summary>
    /// Starts the teaching replay on level 0. m_curLevelPage records the page to come back to, and
    /// Start clears m_rePlayTeach when this scene loads again.
    /// </summary>
    private void event_rePlayTeach(tk2dButton source)
    {
        Utils.m_instance.m_rePlayTeach = true;
        Utils.m_instance.m_cruPlayLevel = 0;
        Utils.m_instance.LoadLevelAsync("game");
        Utils.m_instance.m_curLevelPage = m_index;
        audionlogic.m_instance.PlaySoundKeyPress();
    }

    /// <summary>
    /// Opens the about panel on entry 0. The name sprites start fully transparent, and
    /// showAboutInfo fades the first entry in.
    /// </summary>
    private void loadlayer_about() {
        layer_common = GameObject.Instantiate(Utils.m_instance.load("layer/about"));
        layer_common.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 20);
        layer_common.transform.parent = layer_ui.transform;
        initGameCommonBtn(layer_common.transform);
        m_aboutIndex = 0;
        tk2dSprite[] ts = layer_common.transform.FindChild("data/name").GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < ts.Length; i++) {
            ts[i].color = new Color(1, 1, 1, 0);
        }
        // A 0.1 s turn to the starting angle of 5 degrees.
        layer_common.transform.FindChild("data/rota").DORotate(new Vector3(0, 0, 5 - m_aboutIndex * 72), 0.1f);
        showAboutInfo();
    }
    /// <summary>
    /// Builds the tip panel with one button per chapter, stacked 0.86 apart downward from the
    /// "tiplevelbtnpos" marker, and then selects chapter 0. Each button's name and messageName are
    /// its index: updateTipPage finds the button as "data/" + i, and event_selectTipPage parses the
    /// messageName.
    /// </summary>
    public void loadLayer_tip() {
        m_showLayer = true;
        layer_common = GameObject.Instantiate(Utils.m_instance.load("layer/tip"));
        layer_common.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 20);
        layer_common.transform.parent = layer_ui.transform;
        initGameCommonBtn(layer_common.transform);
        Vector3 startPos = layer_common.transform.FindChild("data/tiplevelbtnpos").transform.position;
        for (int i = 0; i < data.curPageLenth.Length; i++) {
            GameObject obj = GameObject.Instantiate(Utils.m_instance.load("layer/tiplevelbtn"));
            obj.transform.position = startPos;
            startPos.y = startPos.y - 0.86f;
            obj.transform.parent = layer_common.transform.FindChild("data").transform;
            obj.transform.FindChild("info/bar/text").GetComponent<UILabel>().text = "第" + data.sdata[i] + "章";
            obj.name = i.ToString();
            obj.GetComponent<tk2dButton>().messageName = i.ToString();
            obj.GetComponent<tk2dButton>().ButtonPressedEvent += event_selectTipPage;
        }
        m_curSelectTipPageId = 0;
        updateTipPage();
        loadCurPageTips();
    }
    /// <summary>
    /// Sets sprite 60 on the selected chapter's icon and sprite 59 on all the others.
    /// </summary>
    private void updateTipPage() {
        for (int i = 0; i < data.curPageLenth.Length; i++) {
            layer_common.transform.FindChild("data/"+i+"/icon").GetComponent<tk2dSprite>().SetSprite(i == m_curSelectTipPageId ? 60 : 59);
        }
    }

    /// <summary>
    /// Builds the reward panel from the five rows of data.rewardData. Column 0 is the play time
    /// needed, divided by 60 for the minute label. Columns 1 and 2 are the hp and torch amounts,
    /// shown only when non-zero. A row that is reached but unclaimed gets a live button tagged with
    /// its row number; claimed and unreached rows get disabled buttons with their own sprites.
    /// </summary>
    public void loadLayer_playTime() {
        m_showLayer = true;
        layer_common = GameObject.Instantiate(Utils.m_instance.load("layer/playtime"));
        layer_common.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 20);
        layer_common.transform.parent = layer_ui.transform;
        initGameCommonBtn(layer_common.transform);
        for (int i = 0; i < 5; i++) {
            GameObject obj = layer_common.transform.FindChild("data/"+i).gameObject;
            if (data.rewardData[i,1] != 0) {
                obj.transform.FindChild("hp/data").GetComponent<tk2dTextMesh>().text = "x" + data.rewardData[i, 1];
            }
            if (data.rewardData[i,2] != 0) {
                obj.transform.FindChild("torch/data").GetComponent<tk2dTextMesh>().text = "x" + data.rewardData[i, 2];
            }
            // Integer division: 600 shows as 10, and 90 shows as 1.
            obj.transform.FindChild("item/title/mess/bar/text").GetComponent<UILabel>().text = data.rewardData[i, 0] / 60 + "分钟";
            // Rows below m_save_curGetRewardId have their "get" object activated here; the other
            // rows keep the prefab's setting.
            if (i < Utils.m_instance.m_save_curGetRewardId)
                obj.transform.FindChild("get").gameObject.SetActive(true);
            if ((int)Utils.m_instance.m_save_playTime >= data.rewardData[i, 0]) {
                if (Utils.m_instance.m_save_PlayTimeReward[i])
                {
                    obj.transform.FindChild("get").GetComponent<tk2dSprite>().SetSprite(68);
                    obj.transform.FindChild("get").GetComponent<tk2dButton>().enabled=false;
                }
                else {
                    obj.transform.FindChild("get").GetComponent<tk2dSprite>().SetSprite(67);
                    obj.transform.FindChild("get").GetComponent<tk2dButton>().messageName = i.ToString();
                    obj.transform.FindChild("get").GetComponent<tk2dButton>().ButtonPressedEvent += event_getReward;
                }
            }
            else {
                obj.transform.FindChild("get").GetComponent<tk2dButton>().enabled = false;
                obj.transform.FindChild("get").GetComponent<tk2dSprite>().SetSprite(69);
            }
        }
        // The panel pops in from zero scale with an elastic ease over 0.5 s.
        layer_common.transform.FindChild("data").localScale = new Vector3(0, 0, 1);
        layer_common.transform.FindChild("data").DOScale(Vector3.one, .5f).SetEase(Ease.OutElastic);
    }

    /// <summary>
    /// Claims one play-time reward. The button is disabled at once so the reward cannot be taken
    /// twice, and the claimed flag is set. Hp and torch stock then each rise by the row's amount,
    /// capped at data.MAXHP and data.MAXTORCH. A stock that is already at its cap is left
    /// unchanged, and no analytics event is sent for it.
    /// </summary>
    private void event_getReward(tk2dButton source) {
        int id = int.Parse(source.messageName);
        source.transform.GetComponent<tk2dSprite>().SetSprite(68);
        source.transform.GetComponent<tk2dButton>().enabled = false;
        Utils.m_instance.m_save_PlayTimeReward[id] = true;
        int before=0;
        if (Utils.m_instance.m_save_hpData < data.MAXHP)
        {
            before = Utils.m_instance.m_save_hpData;
            // With hp 3, a cap of 5 and a reward of 4, hp goes to 7 and is capped at 5, so the
            // event reports 2.
            Utils.m_instance.m_save_hpData += data.rewardData[id, 1];
            if (Utils.m_instance.m_save_hpData >= data.MAXHP) {
                Utils.m_instance.m_save_hpData = data.MAXHP;
            }
            Umeng.Analytics.Event("rewardVit", (Utils.m_instance.m_save_hpData-before).ToString());
            Iap.m_instance.updateData("hp", 0);
        }
        if (Utils.m_instance.m_save_torchPropData < data.MAXTORCH)
        {
            before = Utils.m_instance.m_save_torchPropData;
            Utils.m_instance.m_save_torchPropData += data.rewardData[id, 2];
            if (Utils.m_instance.m_save_torchPropData >= data.MAXTORCH) {
                Utils.m_instance.m_save_torchPropData = data.MAXTORCH;
            }
            Iap.m_instance.updateData("torch", 0);
            Umeng.Analytics.Event("rewardTorchProp", (Utils.m_instance.m_save_torchPropData - before).ToString());
        }
        // saveData runs even if both stocks were already full, so the claimed flag is saved either
        // way.
        Utils.m_instance.saveData();
    }

    /// <summary>
    /// Clears the scrolling list and refills it with one entry per level in the selected chapter,
    /// spaced 3.2 apart on Y, with the first entry centred 1.6 below the top. ContentLength is set
    /// to 0 before the clear and to count * 3.2 afterwards, so a chapter of 10 levels scrolls over
    /// 32 units.
    /// </summary>
    private void loadCurPageTips() {
        Transform parent = layer_common.transform.FindChild("data/list/Content").transform;
        layer_common.transform.FindChild("data/list").GetComponent<tk2dUIScrollableArea>().ContentLength=0;
        Utils.m_instance.clear(parent);
        float startX = 6.8f;
        float len = 3.2f;
        int curPageLenth = data.curPageLenth[m_curSelectTipPageId];
        for (int i = 0; i < curPageLenth; i++) {
            GameObject obj = GameObject.Instantiate(Utils.m_instance.load("layer/tipitem"));
            obj.transform.position = new Vector3(parent.position.x + startX, parent.position.y - len / 2 - i * len, parent.transform.position.z);
            
            obj.transform.parent = parent;
            obj.name = i.ToString();
            // data.curlevelid gives the chapter's first global level index. The label adds 1 to
            // show a 1-based number, and the tip text uses the same index into m_tipTextData.
            obj.transform.FindChild("title/mess/bar/text").GetComponent<UILabel>().text = "第" + (data.curlevelid[m_curSelectTipPageId] + i + 1) + "关";
            obj.transform.FindChild("info/mess/bar/text").GetComponent<UILabel>().text = Utils.m_instance.m_tipTextData[data.curlevelid[m_curSelectTipPageId] + i].m_tip1;
        }
        layer_common.transform.FindChild("data/list").GetComponent<tk2dUIScrollableArea>().ContentLength = curPageLenth * len;
    }
    /// <summary>
    /// Switches the tip panel to the chapter whose index is stored in the button's messageName.
    /// </summary>
    private void event_selectTipPage(tk2dButton source) {
        int id = int.Parse(source.messageName);
        m_curSelectTipPageId = id;
        updateTipPage();
        loadCurPageTips();
    }
    private void loadlayer_language()
    {
        layer_common = GameObject.Instantiate(Utils.m_instance.load("layer/language"));
        layer_common.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 20);
        layer_common.transform.parent = layer_ui.transform;
        initGameCommonBtn(layer_common.transform);
        float startX = 4.4f;
        float len = 1.6f;
        // cn_f is the last language id, so the loop includes it. Buttons are placed in two columns
        // at -2.2 and +2.2 on X, with rows 1.6 apart, and are centred vertically around the list.
        // Each button's name is "txt" + id, which showCurLanguage and event_btnUi rely on.
        for (int i = 0; i <= languageConstant.cn_f; i++)
        {
            float gapX = (i % 2) * startX - startX / 2;
            // Example: with cn_f = 6, integer division gives 6 / 2 = 3, so the first row sits at 3
            // * 1.6 / 2 = 2.4, and button 6, in row 3, sits at -4.8 + 2.4 = -2.4.
            float py =(i / 2)*-len + languageConstant.cn_f/2*len/2;
            var lanButton = GameObject.Instantiate(Utils.m_instance.load("lanButton"));
            lanButton.transform.parent = layer_common.transform.FindChild("data/list").transform;
            lanButton.transform.position = new Vector3(gapX, py,layer_common.transform.FindChild("data/list").transform.position.z);
            lanButton.transform.FindChild("info/mess/bar/text").GetComponent<UILabel>().text = languageConstant.s_language[i];
            lanButton.GetComponent<tk2dButton>().ButtonPressedEvent += event_btnUi;
            lanButton.GetComponent<tk2dButton>().messageName = i.ToString();
            lanButton.name = "txt" + i;
        }
        showCurLanguage();
    }
    /// <summary>
    /// Marks the current language button with sprite 60 and shows its arrow, and sets every other
    /// button to sprite 59 with its arrow hidden. Buttons txt0 through "txt" + cn_f must already
    /// exist under "data/list".
    /// </summary>
    private void showCurLanguage() {
        for (int i = 0; i <= languageConstant.cn_f; i++) {
            if (Utils.m_instance.m_curLanguageId == i)
            {
                layer_common.transform.FindChild("data/list/txt"+ i + "/back").GetComponent<tk2dSprite>().SetSprite(60);
                layer_common.transform.FindChild("data/list/txt" + i + "/arrow").gameObject.SetActive(true);
            }
            else {
                layer_common.transform.FindChild("data/list/txt" + i + "/back").GetComponent<tk2dSprite>().SetSprite(59);
                layer_common.transform.FindChild("data/list/txt" + i + "/arrow").gameObject.SetActive(false);
            }
                
        }
    }
    /// <summary>
    /// Runs the about transition. All five entry buttons are disabled and reset to sprite 43, and
    /// all name sprites fade out over 0.5 s. The title and the selected entry's sprites then fade
    /// in after a 0.5 s delay. The first fade-out calls changeTitle and the first fade-in calls
    /// enablebuttonEvent, so the buttons stay locked for about one second. If a name group has no
    /// sprites, its callback never runs.
    /// </summary>
    private void showAboutInfo() {
        for (int i = 0; i < 5; i++) {
            layer_common.transform.FindChild("data/btn_" + i).GetComponent<tk2dSprite>().SetSprite(43);
            layer_common.transform.FindChild("data/btn_" + i).GetComponent<tk2dButton>().enabled=false;
        }

        tk2dSprite[] ts = layer_common.transform.FindChild("data/name").GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < ts.Length; i++) {
            if (i == 0)
                ts[i].DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(changeTitle);
            else
                ts[i].DOColor(new Color(1, 1, 1, 0), 0.5f);
        }
        tk2dSprite t = layer_common.transform.FindChild("data/name/title").GetComponent<tk2dSprite>();
        t.DOColor(new Color(1, 1, 1, 1), 0.5f).SetDelay(0.5f);

        ts = layer_common.transform.FindChild("data/name/name" + m_aboutIndex).GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < ts.Length; i++)
        {
            if (i == 0)
                ts[i].DOColor(new Color(1, 1, 1, 1), 0.5f).SetDelay(0.5f).OnComplete(enablebuttonEvent);
            else
                ts[i].DOColor(new Color(1, 1, 1, 1), 0.5f).SetDelay(0.5f);
        }

        // The skeleton animation named after the entry index plays at the same time.
        layer_common.transform.FindChild("data/aboutaction").GetComponent<SkeletonAnimation>().AnimationName = m_aboutIndex.ToString();
    }
    /// <summary>
    /// Runs midway through the transition, while the title is transparent: the title sprite becomes
    /// 52 plus the entry index, and the selected entry's button gets sprite 46.
    /// </summary>
    private void changeTitle() {
        tk2dSprite t = layer_common.transform.FindChild("data/name/title").GetComponent<tk2dSprite>();
        t.SetSprite(52+m_aboutIndex);
        layer_common.transform.FindChild("data/btn_"+m_aboutIndex).GetComponent<tk2dSprite>().SetSprite(46);
    }
    private void enablebuttonEvent() {
        for (int i = 0; i < 5; i++) {
            layer_common.transform.FindChild("data/btn_" + i).GetComponent<tk2dButton>().enabled = true;
        }
    }

    /// <summary>
    /// Walks every page and level in global index order to set each map button's look. Levels below
    /// m_saveMaxLevel are drawn as done, the level equal to it as current with the "tag2" marker,
    /// and higher levels as locked and disabled. Only done and current levels get startGame, with
    /// their index in messageName. Each object is found as "data/" + index and then renamed "debug"
    /// + index, so this can run only once per scene load.
    /// </summary>
    private void initLevelButtons() {
        int pageStart = 0;
        for (int j = 0; j < data.curPageLenth.Length; j++)
        {
            for (int i = 0; i < data.curPageLenth[j]; i++)
            {
                int index = i + pageStart;
                GameObject obj = layer_map.FindChild("data/" + index).gameObject;
                if (index <= Utils.m_instance.m_saveMaxLevel)
                {
                    if (index == Utils.m_instance.m_saveMaxLevel)
                    {
                        // Special case for m_saveMaxLevel 6 with m_saveFinishLevel_7 set: index 6
                        // is drawn as done, and index 7 becomes the current, clickable level,
                        // which startGame sends to the level purchase shop.
                        if(Utils.m_instance.m_saveMaxLevel==6 && index==6 && Utils.m_instance.m_saveFinishLevel_7)
                        {
                            obj.transform.FindChild("back").GetComponent<tk2dSprite>().SetSprite(21);
                            obj.transform.FindChild("data2").gameObject.SetActive(true);
                            obj.transform.FindChild("data2").GetComponent<tk2dTextMesh>().text = (index + 1) + "";
                        }
                        else
                        {
                            obj.transform.FindChild("back").GetComponent<tk2dSprite>().SetSprite(20);
                            obj.transform.FindChild("data1").gameObject.SetActive(true);
                            obj.transform.FindChild("data1").GetComponent<tk2dTextMesh>().text = (index + 1) + "";
                            layer_map.FindChild("data/tag2").transform.gameObject.SetActive(true);
                            layer_map.FindChild("data/tag2").transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, layer_map.FindChild("data/tag2").transform.position.z);
                        }
                        
                    }
                    else
                    {
                        obj.transform.FindChild("back").GetComponent<tk2dSprite>().SetSprite(21);
                        obj.transform.FindChild("data2").gameObject.SetActive(true);
                        obj.transform.FindChild("data2").GetComponent<tk2dTextMesh>().text = (index + 1) + "";
                    }

                    obj.GetComponent<tk2dButton>().ButtonPressedEvent += startGame;
                    obj.GetComponent<tk2dButton>().messageName = index.ToString();
                }
                else if (Utils.m_instance.m_saveMaxLevel == 6 && index == 7 && Utils.m_instance.m_saveFinishLevel_7)
                {
                    obj.transform.FindChild("back").GetComponent<tk2dSprite>().SetSprite(20);
                    obj.transform.FindChild("data1").gameObject.SetActive(true);
                    obj.transform.FindChild("data1").GetComponent<tk2dTextMesh>().text = (index + 1) + "";
                    layer_map.FindChild("data/tag2").transform.gameObject.SetActive(true);
                    layer_map.FindChild("data/tag2").transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, layer_map.FindChild("data/tag2").transform.position.z);
                    obj.GetComponent<tk2dButton>().ButtonPressedEvent += startGame;
                    obj.GetComponent<tk2dButton>().messageName = index.ToString();
                }
                else
                {
                    obj.transform.FindChild("back").GetComponent<tk2dSprite>().SetSprite(0);
                    obj.GetComponent<tk2dButton>().enabled = false;
                    obj.transform.FindChild("data1").gameObject.SetActive(false);
                }
                // The tint is reset to white in all three states.
                obj.transform.FindChild("back").GetComponent<tk2dSprite>().color=Color.white;
                obj.name = "debug" + index;
            }
            pageStart = pageStart + data.curPageLenth[j];
        }
        if (Utils.m_instance.m_version == CUR_VERSION.V_1)
        {
            // In V_1, the twelve level objects after MAXLevel are hidden.
            for (int i = data.MAXLevel; i < data.MAXLevel + 12; i++)
            {
                GameObject obj = layer_map.FindChild("data/" + i).gameObject;
                if (obj)
                    obj.SetActive(false);
            }
        }



    }
    
    private void changeLanguage(tk2dButton source) {
        Utils.m_instance.m_curLanguageId = int.Parse(source.messageName);
    }
    /// <summary>
    /// Launches a level. Index 7 in the special case goes to the shop, and an empty hp stock opens
    /// the out-of-stamina panel; otherwise one hp is spent through Iap.updateData. The page and the
    /// level are then stored so that Start can return to this page, the cinema states are cleared
    /// and saved, and the game scene loads one second later.
    /// </summary>
    private void startGame(tk2dButton source)
    {
        int id = int.Parse(source.messageName);
        Utils.m_instance.m_cruPlayLevel = id;
        // Kept so that adsToGame can place the launch effect on this button.
        m_useLevelButton = source.gameObject;
            if (Utils.m_instance.m_saveMaxLevel == 6 && id == 7 && Utils.m_instance.m_saveFinishLevel_7)
            {
                Iap.m_instance.toBuyLevel = true;
                Iap.m_instance.savaCurLevel = Utils.m_instance.m_cruPlayLevel;
                Iap.m_instance.loadShop(shopId.buyLevel);
                return;
            }
            if (Utils.m_instance.m_save_hpData <= 0)
            {
                showAds();
                return;
            }
            else
                Iap.m_instance.updateData("hp", -1);

        // From here on the launch is under way, and m_showLayer stops swipes from changing the
        // page.
        m_showLayer = true;
        layer_phy.gameObject.SetActive(true);
        Utils.m_instance.m_curLevelPage = m_index;
        Utils.m_instance.m_lastPlayLevel = id;
        audionlogic.m_instance.PlaySoundKeyPress();
        GameObject obj = GameObject.Instantiate(Utils.m_instance.load("eff/levelbutton"));
        obj.transform.position = new Vector3(source.transform.position.x, source.transform.position.y, transform.position.z);
        obj.transform.parent = transform;
        for (int i = 0; i < Utils.m_instance.m_saveCinmaState.Length; i++)
            Utils.m_instance.m_saveCinmaState[i] = false;
        Utils.m_instance.saveData();
        StartCoroutine(toGame(1f));
    }
    /// <summary>
    /// Launches m_cruPlayLevel without spending hp, after destroying the out-of-stamina panel. It
    /// relies on startGame having already set m_cruPlayLevel and m_useLevelButton.
    /// </summary>
    public void adsToGame() {
        m_showLayer = true;
        Destroy(layer_common);
        layer_phy.gameObject.SetActive(true);
        m_showLayer = true;
        layer_phy.gameObject.SetActive(true);
        Utils.m_instance.m_curLevelPage = m_index;
        Utils.m_instance.m_lastPlayLevel = Utils.m_instance.m_cruPlayLevel;
        audionlogic.m_instance.PlaySoundKeyPress();
        GameObject obj = GameObject.Instantiate(Utils.m_instance.load("eff/levelbutton"));
        obj.transform.position = new Vector3(m_useLevelButton.transform.position.x, m_useLevelButton.transform.position.y, transform.position.z);
        obj.transform.parent = transform;
        for (int i = 0; i < Utils.m_instance.m_saveCinmaState.Length; i++)
            Utils.m_instance.m_saveCinmaState[i] = false;
        Utils.m_instance.saveData();
        StartCoroutine(toGame(1f));
    }
    /// <summary>
    /// Opens the out-of-stamina panel 20 units lower on Z than layer_ui, with its buttons routed to
    /// event_btnUi.
    /// </summary>
    private void showAds() {
        m_showLayer = true;
        layer_common = GameObject.Instantiate(Utils.m_instance.load("layer/levelnohp"));
        layer_common.transform.position = new Vector3(layer_ui.transform.position.x, layer_ui.transform.position.y, layer_ui.transform.position.z - 20);
        layer_common.transform.parent = layer_ui.transform;
        initGameCommonBtn(layer_common.transform);
    }
    /// <summary>
    /// Waits the given number of seconds before loading, so the launch effect created just before
    /// stays on screen for that long.
    /// </summary>
    IEnumerator toGame(float time) {
        yield return new WaitForSeconds(time);
        Utils.m_instance.LoadLevelAsync("game");
    }
    /// <summary>
    /// While the settings layer is in use, the sliders drive the audio every frame. A slider at 0
    /// or below turns its channel off; any higher value turns the channel on and stores the value
    /// as its volume. Both volumes are then passed to audionlogic.
    /// </summary>
    void Update()
    {
        
       if (m_showLayer && layer_setting)
        {
            if (layer_setting.transform.FindChild("data/Slider_music").GetComponent<tk2dUIScrollbar>().Value <= 0f)
            {
                Utils.m_instance.m_musicEnabled = false;
                updateMusicImg(1f);
            }
            else
            {
                Utils.m_instance.m_musicEnabled = true;
                Utils.m_instance.m_musicVolume = layer_setting.transform.FindChild("data/Slider_music").GetComponent<tk2dUIScrollbar>().Value;
                // If no music is playing, updateMusicImg(1f) starts track 5 and sets the slider to
                // 1.
                if (!audionlogic.m_instance.m_audio_music.isPlaying)
                {
                    updateMusicImg(1f);
                }
                   
            }
            if (layer_setting.transform.FindChild("data/Slider_sound").GetComponent<tk2dUIScrollbar>().Value <= 0f)
            {
                Utils.m_instance.m_soundEnabled = false;
                updateSoundImg(1f);
            }
            else
            {
                Utils.m_instance.m_soundEnabled = true;
                Utils.m_instance.m_soundVolume = layer_setting.transform.FindChild("data/Slider_sound").GetComponent<tk2dUIScrollbar>().Value;
                layer_setting.transform.FindChild("data/btn_setting_sound").GetComponent<tk2dSprite>().SetSprite(Utils.m_instance.m_soundEnabled ? 29 : 32);
            }

            audionlogic.m_instance.changeMusicVolume(Utils.m_instance.m_musicVolume);
            audionlogic.m_instance.changeSoundVolume(Utils.m_instance.m_soundVolume);


        }
        // Splits the saved play time in seconds for the clock: 3725 gives 1 hour, 2 minutes and 5
        // seconds, shown as "01:02:05".
        int h = (int)Utils.m_instance.m_save_playTime / 3600;
        int m = (int)Utils.m_instance.m_save_playTime % 3600 / 60;
        int s = (int)Utils.m_instance.m_save_playTime % 60;
        if (m_playtime) {
            m_playtime.text = (h < 10 ? "0" : "") + h + ":" + (m < 10 ? "0" : "") + m + ":" + (s < 10 ? "0" : "") + s;
        }
	}
    /// <summary>
    /// Only logs each drag's per-update movement. Page changes come from OnSwipe and the arrows.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        ContinuousGesturePhase phase = gesture.Phase;

        //ALERT : this will tend towards 0 if user moves less than a pixel between
        // update() call, for precision of drag always check total
        Vector2 delta = gesture.DeltaMove;
        Vector2 total = gesture.TotalMove;
        Debug.Log(delta.x+"  "+delta.y);
    }
    /// <summary>
    /// Ignored while any panel is open. A left swipe goes to the next page and a right swipe goes
    /// back, the same as the right and left arrows.
    /// </summary>
    void OnSwipe(SwipeGesture gesture)
    {
        if (m_showLayer)
            return;
        SwipeDirection direction = gesture.Direction;
        if (direction.ToString() == SwipeDirection.Left.ToString())
        { 
            moveL(null);
        }
        else if (direction.ToString() == SwipeDirection.Right.ToString())
        { 
            moveR(null);
        }
    }
#region page
    /// <summary>
    /// The left arrow hides on page 0. The right arrow hides on the last page the version allows:
    /// -Length for V_1 and -(Length - 1) for V_2. For any other version it never hides.
    /// </summary>
    void updateArrow() {
        layer_ui.transform.FindChild("CC/btn_L").gameObject.SetActive(true);
        layer_ui.transform.FindChild("CC/btn_R").gameObject.SetActive(true);
        if (m_index == 0)
            layer_ui.transform.FindChild("CC/btn_L").gameObject.SetActive(false);
        if (Utils.m_instance.m_version == CUR_VERSION.V_1)
        {
            if (Mathf.Abs(m_index) >= data.curPageLenth.Length)
            {
                layer_ui.transform.FindChild("CC/btn_R").gameObject.SetActive(false);
            }
        }
        else {
            if (Utils.m_instance.m_version == CUR_VERSION.V_2 && Mathf.Abs(m_index) >= data.curPageLenth.Length-1)
            {
                layer_ui.transform.FindChild("CC/btn_R").gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// The page index at the last step, used to play sound 21 only when the page actually moved.
    /// </summary>
    int lastindex = 0;
    /// <summary>
    /// In V_1 the index can reach -curPageLenth.Length, one page past the last listed
    /// chapter. In V_2 it stops at -(Length - 1).
    /// </summary>
    void moveL(tk2dButton source) {
        m_index--;
        // Example: with 3 chapters in V_1, stepping on from -3 gives -4, which is clamped back to
        // -3, so no sound plays.
        if (Utils.m_instance.m_version == CUR_VERSION.V_1)
        {
            if (Mathf.Abs(m_index) >= data.curPageLenth.Length)
            {
                m_index = -data.curPageLenth.Length;
            }
        }
        else
        {
            if (Utils.m_instance.m_version == CUR_VERSION.V_2 && Mathf.Abs(m_index) >= data.curPageLenth.Length-1)
            {
                m_index = -(data.curPageLenth.Length - 1);
            }
        }
        updatePage();
        if(lastindex!=m_index)
            audionlogic.m_instance.PlaySound(21);
        lastindex = m_index;
        updateArrow();
    }
    void moveR(tk2dButton source) {
        m_index++;
        // Page 0 is the first page, so stepping right from it stays at 0 and plays no sound.
        if (m_index > 0)
            m_index = 0;
        updatePage();
        if (lastindex != m_index)
            audionlogic.m_instance.PlaySound(21);
        lastindex = m_index;
        updateArrow();
    }
    /// <summary>
    /// Slides the map to the current page over 0.5 s, 19.2 units per page.
    /// </summary>
    void updatePage() {
        layer_map.FindChild("data").DOMoveX(m_index * 19.2f, 0.5f);
    }
#endregion
}
