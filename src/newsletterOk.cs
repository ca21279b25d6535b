/*
 * Collects an e-mail address on the newsletter prompt. When the button is touched, it validates
 * the address, closes the prompt, opens level selection and posts the address. OnGUI draws the
 * input box at the screen position of the prompt's text-field object, and the static text holds
 * what was typed. A valid touch runs the same panel transition as newsletterNo, then stores the
 * address in Statistics, starts a coroutine that posts it as a form, and saves Statistics. An
 * invalid address only updates infoText and leaves the panels as they are.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/* Main class named newsletterOk which is a subclass from Touchable.
 */
public class newsletterOk : Touchable
{
    public TextMesh infoText;
    public static string text = string.Empty;
    GameObject newsletterTextField;
    float screenWidth = 0;
    float screenHeight = 0;
    float fieldHeight = 0;
    float fieldWidth = 0;
    float sliderHeight = 0;
    float sliderWidth = 0;
    public Font smallFont;
    public Font largeFont;

    public Font smallFontInput;
    public Font largeFontInput;
    GameObject mainMenuAnim;
	GameObject mGameObject;
	public GUIStyle mStyle = new GUIStyle();
    public GUIStyle inputStyle = new GUIStyle();
	
    private void Awake()
    {
        // The path is resolved once here, and OnGUI dereferences the result on every pass.
        newsletterTextField = GameObject.Find("/newsletter_confirm/text_field/text_field");

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        fieldWidth = 200;
        fieldHeight = 30;
        sliderHeight = 25;
        sliderWidth = 135;
        //For iPhone3GS, iPhone4, iPhone4S (640 Standard Size)
        if (Screen.width < 640)
        {
            // Widths below 640 pixels get the small fonts and widths above 1280 the large ones.
            // Widths from 640 to 1280 inclusive keep whatever fonts the styles already hold.
            mStyle.font = smallFont;
            inputStyle.font = smallFontInput;
        }
        //For iPad 3 (2048 HD Version)
        else if (Screen.width > 1280)
        {
            mStyle.font = largeFont;
            inputStyle.font = largeFontInput;
        }
    }

    void OnGUI()
    {
        // Alpha is forced to 1 on the font material's colour, so the text stays opaque.
        mStyle.normal.textColor = new Color(mStyle.font.material.color.r, mStyle.font.material.color.g, mStyle.font.material.color.b, 1.0f);
        inputStyle.normal.textColor = new Color(inputStyle.font.material.color.r, inputStyle.font.material.color.g, inputStyle.font.material.color.b, 1.0f);

        // Uses Camera.main, unlike newGameGui. The y value from WorldToScreenPoint counts up from
        // the bottom of the screen.
        Vector3 pos = Camera.main.WorldToScreenPoint(newsletterTextField.transform.position);

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        fieldWidth = screenWidth * 0.4f;
        fieldHeight = screenHeight * 0.10f;

        // Centres the box on the anchor and flips y into GUI coordinates. Input is capped at 40
        // characters.
        text = GUI.TextArea(new Rect((pos.x - (fieldWidth * 0.5f)), (screenHeight - pos.y) - (fieldHeight * 0.5f), fieldWidth, fieldHeight), text, 40, inputStyle);
    }
    
    /**
        * Validate the email address string that passed through the input parameter.
        * This method will return "True" for valid email address or "False" for the
        * otherwise.
        * @param String email address
        * @return boolean if email address valid or not
        */
       public static bool emailIsValid(string email)
       {
           // The pattern has no anchors, so IsMatch on its own accepts any string that contains an
           // address somewhere.
           string emailRegEx = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
           if (Regex.IsMatch(email, emailRegEx))
           {
               string rest = Regex.Replace(email, emailRegEx, string.Empty);
               if (rest.Length == 0)
               {
                   return true;
               }
               else
               {
                   return false;
               }
           }
           else
           {
               return false;
           }
       }


       public override void OnTouch()
	{
		OnMouseDown();
	}
	
	void OnMouseDown()
	{
        // Cleared before validation, so even a rejected address resets it.
        MainMenuContinue.mContinue = false;
        if (!emailIsValid(text))
        {
            // The prompt stays open so the player can correct the address and touch again.
            infoText.text = "Please type valid e-mail address";
            return;
        }
        
        mGameObject = GameObject.Find("/newsletter_confirm");
        // Same 0.5-second guard as newsletterNo, applied to both panels.
        if (mGameObject.animation.IsPlaying("Take 001"))
        {
            if (mGameObject.animation["Take 001"].time >= 0.5f)
            {
                return;
            }
        }

        mGameObject = GameObject.Find("/pick_level");
        if (mGameObject.animation.IsPlaying("move"))
        {
            if (mGameObject.animation["move"].time >= 0.5f)
            {
                return;
            }
        }

        mainMenuAnim = GameObject.Find("/newsletter_confirm");
        mainMenuAnim.animation["Take 001"].speed = -2.5f;
        mainMenuAnim.animation["Take 001"].time = mainMenuAnim.animation["Take 001"].length;
        mainMenuAnim.animation.Play("Take 001");

        mainMenuAnim = GameObject.Find("/pick_level");
        mainMenuAnim.animation.PlayQueued("move", QueueMode.PlayNow);

        pickLevel01.Show();

        //destroy before new red puff
        GameObject[] gameObjectsArray = GameObject.FindGameObjectsWithTag("prefabInstance");
        foreach (var obj in gameObjectsArray)
        {
            if (obj.name == "puff(Clone)")
            {
                Destroy(obj);
            }
        }
        // SendNewsLetter returns as soon as the request is started, so Statistics.Save below runs
        // before any server reply arrives.
        Statistics.email = text;//email
        SendNewsLetter(text);
        Statistics.Save();
    }

    void SendNewsLetter(string email)
    {
        WWWForm form = new WWWForm();
        // Both values are sent as ordinary fields of a form body.
        form.AddField("key", "YOUR_API_KEY");
        form.AddField("newsletter", email);

        StartCoroutine(SendPostData(form));
    }

    IEnumerator SendPostData(WWWForm form)
    {
        // Passing post data makes WWW send a POST that carries the form's own headers.
        var headers = form.headers;
        var rawData = form.data;
        WWW www = new WWW("http://newsletter.example/data", rawData, headers);

        // Wait until the download is done
        yield return www;

        // Check for any errors
        if (!string.IsNullOrEmpty(www.error))
        {
            // Failures are only logged; there is no retry, and Statistics.email stays set.
            print("There was an error posting the newsletter: " + www.error);
        }
        else
        {
            print(www.text);
        }
    }
}
