// The scenes "level" and "game" and the placeholder prefabs, built only from what the game's
// code expects to find already there; everything else is made blank when the code looks it up.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The keys of the button table are the Resources paths that Engine passes to Prefab; one name can
/// appear under several prefabs, as btn_shop_exit does.
/// </summary>
public static class Scenes
{
    // The buttons each prefab holds under data/ (found by GetComponentsInChildren).
    private static readonly Dictionary<string, string[]> s_buttons = new Dictionary<string, string[]>
    {
        { "layer/setting", new[] { "btn_setting_music", "btn_setting_sound", "btn_setting_exit", "btn_setting_facebook",
            "btn_setting_twwitter", "btn_setting_email", "btn_setting_about", "btn_changeLanguage" } },
        { "layer/about", new[] { "btn_about_exit", "btn_0", "btn_1", "btn_2", "btn_3", "btn_4" } },
        { "layer/language", new[] { "btn_settingLanguage_exit" } },
        { "layer/tip", new[] { "btn_tip_exit" } },
        { "layer/playtime", new[] { "btn_tip_exit" } },
        { "layer/levelnohp", new[] { "btn_nohp_exit", "btn_nohp_toshop", "btn_showads" } },
        { "layer/shop", new[] { "btn_shop_exit" } },
        { "layer/buylevel", new[] { "btn_shop_exit" } },
        { "layer/buyreward", new[] { "btn_shop_exit" } },
        { "layer/buytip", new[] { "btn_shop_exit", "btn_shop_buyTip" } },
        { "layer/buylit", new[] { "btn_shop_exit", "btn_shop_buyLit" } },
    };

    /// <summary>
    /// This must run before any scene or prefab load, since Engine calls these delegates at those
    /// points.
    /// </summary>
    public static void Register()
    {
        Engine.prefabs = Prefab;
        Engine.scenes["level"] = Level;
        Engine.scenes["game"] = Game;
    }

    private static void Prefab(string path, GameObject prefab)
    {
        string[] buttons;
        // Prefabs that are not in the table stay blank.
        if (!s_buttons.TryGetValue(path, out buttons))
            return;
        foreach (string name in buttons)
        {
            // FindChild creates data and the named child when they are missing, so each listed
            // button becomes a new child holding a tk2dButton.
            tk2dButton button = prefab.transform.FindChild("data/" + name).gameObject.AddComponent<tk2dButton>();
            // Names ending in a digit take their message from index 4 on, so btn_3 gives "3".
            if (char.IsDigit(name[name.Length - 1]))
                button.messageName = name.Substring(4);
        }
        if (path == "layer/about")
            foreach (string name in new[] { "title", "name0", "name1", "name2", "name3", "name4" })
                prefab.transform.FindChild("data/name/" + name).gameObject.AddComponent<tk2dSprite>();
    }

    private static void Level()
    {
        // This runs inside a frame before that frame's Start pass, so the layer fields and tags
        // set here are in place when level's Start runs; an Awake on level would run at
        // AddComponent, before they are set.
        GameObject go = new GameObject("level");
        level script = go.AddComponent<level>();
        script.layer_ui = go.transform.FindChild("layer_ui");
        script.layer_map = go.transform.FindChild("layer_map");
        script.layer_phy = go.transform.FindChild("layer_phy");
        // layer_phy starts inactive, so its subtree gets no frames and GameObject.Find skips it.
        script.layer_phy.gameObject.SetActive(false);
        foreach (string name in new[] { "btn_shop", "btn_buyTip", "btn_buyreward", "btn_playTime" })
            script.layer_ui.FindChild("BC/data/" + name).gameObject.AddComponent<tk2dButton>();
        foreach (string tag in new[] { "hp", "torch", "playtime" })
            script.layer_ui.FindChild("BC/data/" + tag).gameObject.tag = tag;
    }

    private static void Game()
    {
        GameObject go = new GameObject("game");
        go.AddComponent<game>();
        // These are three torches tagged hj. game's Start runs later in this same frame and counts
        // them, which gives m_hjCount 3.
        for (int i = 0; i < 3; i++)
        {
            GameObject torch = go.transform.FindChild("hj" + i).gameObject;
            torch.tag = "hj";
            torch.AddComponent<hjlogic>();
        }
        foreach (string tag in new[] { "hp", "torch" })
            go.transform.FindChild("ui/" + tag).gameObject.tag = tag;
    }
}
