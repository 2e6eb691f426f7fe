/*
 * Holds the UI string table and font for one active language, read from a JSON text asset with
 * LitJson. The first read of instance creates the object, loads the asset and picks a language
 * from the device's system language. setLangeuage swaps the active table and font. The getters
 * return strings from either the active table or the fixed English and Simplified Chinese tables.
 */
using UnityEngine;
using LitJson;
public class LanguageManager
{
    private Font CurrentFont;
    private JsonData UIjd;
    private JsonData currentUILanguage;
    private string CurrentLanguageName = string.Empty;
    private bool isArabic = false;
    private static LanguageManager _instance;
    

    public static LanguageManager instance
    {
        get
        {

            // LoadLanguage runs only here, on the first access, so the JSON is parsed once.
            if (_instance == null)
            {
                _instance = new LanguageManager();
                _instance.LoadLanguage();
            }
            return _instance;
        }
    }

    public void LoadLanguage()
    {
        // Reads Resources/Language/UI_Language. The data must hold a "Language" array whose first
        // element maps language names to arrays, and each of those arrays holds its key-to-string
        // table at index 0.
        string txt = Resources.Load<TextAsset>("Language/UI_Language").text;
        UIjd = JsonMapper.ToObject(txt);
        SetInitializeLanguage();
    }
    /// EXCEL中第一行内容变化了，或列数量变化了，则需改相应代码
    public void setLangeuage(string country)
    {
     
        // The name is stored before the switch, so an unlisted name changes the reported language
        // name while the table and font stay as they were.
        this.CurrentLanguageName = country;
        switch (country)
        {
            
            case "English":
                currentUILanguage = UIjd["Language"][0]["English"][0];
         
                // Only Russian, the two Chinese variants and Korean load fonts of their own; the
                // other listed languages share the English font.
                CurrentFont = Resources.Load("Font/English") as Font;
                break;

            case "Portuguese":
                currentUILanguage = UIjd["Language"][0]["Portuguese"][0];
         
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "French":
                currentUILanguage = UIjd["Language"][0]["French"][0];
      
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "German":
                currentUILanguage = UIjd["Language"][0]["German"][0];
       
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Spanish":
                currentUILanguage = UIjd["Language"][0]["Spanish"][0];
        
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "Russian":
                currentUILanguage = UIjd["Language"][0]["Russian"][0];
        
                CurrentFont = Resources.Load("Font/Russian") as Font;
                break;
            case "Italian":
                currentUILanguage = UIjd["Language"][0]["Italian"][0];
        
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            case "ChineseSimplified":
                currentUILanguage = UIjd["Language"][0]["ChineseSimplified"][0];
    
                CurrentFont = Resources.Load("Font/ChineseSimplified") as Font;
                break;
            case "ChineseTraditional":
                currentUILanguage = UIjd["Language"][0]["ChineseTraditional"][0];
            
                CurrentFont = Resources.Load("Font/ChineseTraditional") as Font;
                break;
            case "Korean":
                currentUILanguage = UIjd["Language"][0]["Korean"][0];
            
                CurrentFont = Resources.Load("Font/Korean") as Font;
                break;

            case "Dutch":
                currentUILanguage = UIjd["Language"][0]["Dutch"][0];
              
                CurrentFont = Resources.Load("Font/English") as Font;
                break;
            default:
                break;
        }
    }

    private void SetInitializeLanguage()
    {
   
        // Matches the name of the SystemLanguage enum value; any language not listed, for example
        // Japanese, falls back to English.
        switch (Application.systemLanguage.ToString())
        {
            case "English":
                setLangeuage("English");
                break;
            case "ChineseSimplified":
                setLangeuage("ChineseSimplified");
                break;
            case "ChineseTraditional":
                setLangeuage("ChineseTraditional");
                break;
            case "Korean":
                setLangeuage("Korean");
                break;
            case "Portuguese":
                setLangeuage("Portuguese");
                break;
            case "French":
                setLangeuage("French");
                break;
            case "German":
                setLangeuage("German");
                break;
            case "Spanish":
                setLangeuage("Spanish");
                break;
            case "Russian":
                setLangeuage("Russian");
                break;
            case "Italian":
                setLangeuage("Italian");
                break;
            case "Dutch":
                setLangeuage("Dutch");
                break;
            
            default:
                setLangeuage("English");
                break;
        }
    }
    public Font GetFont()
    {
        return CurrentFont;
    }
    public bool GetisArabic()
    {
        return isArabic;
    }
    public JsonData GetUILanguage()
    {

        return currentUILanguage;

    }
    public string GetLanguageName()
    {

        return CurrentLanguageName;

    }
    public JsonData GetEnglishLanguage()
    {

        // Reads the English table directly, whatever the active language is, as GetChineseStr and
        // GetEnglishStr below do for their own tables.
        return UIjd["Language"][0]["English"][0];
    }

    public string GetTargetStr(string keys)
    {
        // Looks the key up in the table chosen by the latest setLangeuage call that matched a
        // case.
        return currentUILanguage[keys].ToString();



    }
    public string GetVoiceFolder()
    {
        // Both Chinese variants share one voice folder; every other language, including those with
        // their own fonts, uses the English one.
        if (CurrentLanguageName == "ChineseSimplified" || CurrentLanguageName == "ChineseTraditional")
        {
            return "Chinese/";
        }
        else
        {
            return "English/";
        }
    }

    public string GetChineseStr(string tempkey)
    {
        return UIjd["Language"][0]["ChineseSimplified"][0][tempkey].ToString();
    }

    public string GetEnglishStr(string tempkey)
    {
        return UIjd["Language"][0]["English"][0][tempkey].ToString();
    }
}
