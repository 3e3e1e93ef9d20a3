/*
 * On Awake, sets the UILabel on the same GameObject to the localized text for strID, loading the
 * shared table first if it is still null. UpdateLabel reapplies the text after a language change.
 */
using UnityEngine;

public class MultiLanguageLabel : MonoBehaviour
{
    public string strID = string.Empty;

	// Use this for initialization
	void Awake () {
        if (MultiLanguageScript.constmultilang == null)
        {
            MultiLanguageScript.LoadLanguage();
        }
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        UILabel pLabel = GetComponent<UILabel>();
        pLabel.text = multilang.getString(strID);

	}

    public void UpdateLabel()
    {
        // Uses whatever table is current, so call it after LoadLanguage to show the new language.
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;
        UILabel pLabel = GetComponent<UILabel>();
        pLabel.text = multilang.getString(strID);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
