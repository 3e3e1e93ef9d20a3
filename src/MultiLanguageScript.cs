/*
 * Loads localized strings from the "Languages" text asset in Resources and serves them by name.
 * LoadLanguage reads the saved language through a fresh SharedBehaviour and replaces the static
 * instance that labels and menus read from. The XML must hold elements named after each language,
 * each containing string elements whose name attribute is the key and whose inner text is the
 * value.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class MultiLanguageScript
{

    /// <summary>
    /// Stays null until the first LoadLanguage, which is why callers check it and load it on
    /// demand.
    /// </summary>
    public static MultiLanguageScript constmultilang = null;

    public static void LoadLanguage()
    {
        SharedBehaviour sb = new SharedBehaviour();
        sb.Load();
        constmultilang = new MultiLanguageScript(strXmlPath, sb.language, false);
    }

    private System.Collections.Hashtable Strings;
    private const string strString = "string";
    private const string strName = "name";
    private const string strXmlPath = "Languages";

    public MultiLanguageScript(string path, string language, bool web)
    {
        // An empty language falls back to the system language, using the same mapping as
        // LanguageSelectionScript and English for anything else.
        if (language == null || language.Equals(string.Empty))
        {
            string comSystemlanguage = Application.systemLanguage.ToString();
            if (comSystemlanguage == SystemLanguage.Korean.ToString())
            {
                language = "Korean";
            }
            else if (comSystemlanguage == SystemLanguage.Japanese.ToString())
            {
                language = "Japanese";
            }
            else if (comSystemlanguage == SystemLanguage.Chinese.ToString())
            {
                language = "Chinese";
            }
            else if (comSystemlanguage == SystemLanguage.Russian.ToString())
            {
                language = "Russian";
            }
            else
            {
                language = "English";
            }
        }
        setLanguage(path, language);
    }

    public void setLanguage(string path, string language)
    {
        TextAsset ta = (TextAsset)Resources.Load(path);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(ta.text);
        Strings = new System.Collections.Hashtable();
        // Every element named after the language is scanned, so a language's strings may be split
        // across several blocks. A name that appears twice makes Hashtable.Add throw.
        foreach (XmlElement textStrings in xmlDoc.GetElementsByTagName(language))
        {
            foreach (XmlElement stringName in textStrings.GetElementsByTagName(strString))
            {
                Strings.Add(stringName.Attributes[strName].Value, stringName.InnerText);
            }
        }
    }

    public string getString(string name)
    {
        // Unknown names return an empty string rather than throwing.
        if (!Strings.ContainsKey(name)) return string.Empty;
        return Strings[name].ToString();
    }
}
