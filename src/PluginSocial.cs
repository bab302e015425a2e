/*
 * Abstract base for sharing and posting backends that holds caption and message arrays for each
 * language plus a texture for subclasses. Awake picks an index from the device system language,
 * and subclasses can read captions[index] and messages[index] in their share and post methods.
 * Plugins adds the Android subclass on its own GameObject and calls Init once play services report
 * back.
 */
using UnityEngine;

public abstract class PluginSocial : MonoBehaviour 
{
    /// <summary>
    /// Both arrays are read with the same index, so they must keep the same seven-entry order: 0
    /// English, 1 Korean, 2 Japanese, 3 and 4 Chinese, 5 Russian, 6 Portuguese.
    /// </summary>
    public  readonly string[] captions = { "Sharing", "공유하기", "共有する", "告訴朋友", "告訴朋友", "Расскажи другу", "Indique a um amigo" };
    public  readonly string[] messages = {"#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
"#Super Ball Advance \n 손가락 하나면 OK.\n집중력, 리듬, 두뇌회전에\n자신있다면 \"Super BallAdvance\" 한판!\n지금 다운로드 받으세요.\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
                                          "#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
                                          "#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
                                          "#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
                                          "#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n",
                                          "#Super Ball Advance \n The most challenging ball game in the history!\nDownload it now to challenge the limits of your reaction!!!\nhttps://play.google.com/store/apps/details?id=com.raltania.superballadv\n"};
    public Texture2D tex;
    /// <summary>
    /// Starts at 0 so the English entries are used if Awake has not run yet.
    /// </summary>
    protected int index = 0;

    public abstract void Init();

    public abstract void ShareText();

    public abstract void FBPostMessage();

    public abstract void TwitterPostMessage();

    public abstract void TwitterLogout();

    public abstract void PostScreenShot();

    public abstract void FBLogout();

    public abstract bool Login();

    void Awake()
    {
        SystemLanguage language = Application.systemLanguage;
        // Japanese maps to 2, where messages holds the English text, so Japanese players get a
        // Japanese caption with the English message.
        switch(language)
        {
            case SystemLanguage.English:
                index = 0;
                break;
            case SystemLanguage.Korean:
                index = 1;
                break;
            case SystemLanguage.Japanese:
                index = 2;
                break;
            case SystemLanguage.Chinese:
                index = 3;
                break;
            case SystemLanguage.Russian:
                index = 5;
                break;
            case SystemLanguage.Portuguese:
                index = 6;
                break;
            // Any language not listed falls back to index 0, the English entries.
            default:
                index = 0;
                break;
        }
    }
}
