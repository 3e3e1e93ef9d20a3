/*
 * Fills an NGUI popup list with five languages and preselects the saved one. When none is saved,
 * it derives one from the system language. On a selection it stores the choice, swaps the flag
 * sprite, reloads the shared language table, and relabels the main menu.
 */
using UnityEngine;
using System;

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelectionScript : MonoBehaviour
{
    /// <summary>
    /// lang and langFlag are parallel arrays: entry i of one matches entry i of the other, so add
    /// or reorder both together.
    /// </summary>
    private readonly string[] lang = {
        "English"
        , "Korean"
        , "Japanese"
        , "Chinese"
        , "Russian"
    };
    private readonly string[] langFlag = {
        "Flag-Usa"
        , "Flag-Korea"
        , "Flag-Japan"
        , "Flag-China"
        , "Flag_Russia"
    };

    private UIPopupList mList;
    public UISprite spFlag;
    private SharedBehaviour sb;

    void Awake()
    {
        sb = new SharedBehaviour();
        sb.Load();

        mList = GetComponent<UIPopupList>();
        UpdateList();
    }

    void UpdateList()
    {
        mList.items.Clear();

        for (int i = 0, imax = lang.Length; i < imax; ++i)
            mList.items.Add(lang[i]);

        // This default is only assigned in memory; it is saved only when the user makes a
        // selection.
        if (sb.language == null || sb.language.Equals(string.Empty))
        {
            String comSystemlanguage = Application.systemLanguage.ToString();
            if (comSystemlanguage == SystemLanguage.Korean.ToString())
            {
                sb.language = "Korean";
            }
            else if (comSystemlanguage == SystemLanguage.Japanese.ToString())
            {
                sb.language = "Japanese";
            }
            else if (comSystemlanguage == SystemLanguage.Chinese.ToString())
            {
                sb.language = "Chinese";
            }
            else if (comSystemlanguage == SystemLanguage.Russian.ToString())
            {
                sb.language = "Russian";
            }
            else
            {
                sb.language = "English";
            }
        }
        mList.value = sb.language;
    }

    public void OnLanguageSelection()
    {
        if (mList != null)
        {
            String select = mList.value;
            // A value not found in lang leaves the flag sprite unchanged.
            for (int i = 0, imax = lang.Length; i < imax; ++i)
            {
                if (select.Equals(lang[i]))
                {
                    spFlag.spriteName = langFlag[i];
                }
            }
            // Saved before LoadLanguage, which reads the language from PlayerPrefs through its own
            // SharedBehaviour; reversing the order would load the old language.
            sb.language = select;
            sb.Save();
        }
        MultiLanguageScript.LoadLanguage();
        // Looked up by object name; in a scene without a GM_Main object, only the shared table is
        // reloaded.
        GameObject objMain = GameObject.Find("GM_Main");
        if (objMain != null)
        {
            GM_Main gm_main = objMain.GetComponent<GM_Main>();
            gm_main.UpdateLanguage();
        }
    }
}
