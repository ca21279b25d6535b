/*
 * Draws an immediate-mode form with name and email fields, validation messages, submit and clear
 * buttons, share buttons and an exit button. OnGUI runs for every GUI event, so the field values
 * live in members and are passed back into each TextField call. On submit, both fields must reach
 * m_minLen characters and the email must pass emailValidator. Only then do the address and a
 * greeting go to MailSend, and the form is cleared. The share helpers open a site's share page
 * with every parameter URL-escaped.
 */
using UnityEngine;
using System.Net.Mail;
using System.Net;
using System;
using System.Text.RegularExpressions;

public class myEmailForm : MonoBehaviour
{
	string m_name = string.Empty;		// the form input field values
	string m_email = string.Empty;
	
	int m_boxWidth = 400;			// screen box coordinates
	int m_boxHeight = 300;
	
	/// <summary>
	/// With 1, only empty fields fail the length check.
	/// </summary>
	int m_minLen = 1;				// minimal input field length
	bool m_lenError;				// input field length error flag
	bool m_emailFormatError;
	
	Color m_color = Color.red;
	
	string m_url = "http://www.coastergame.example/";
	
	void Start()
	{
		m_lenError = false;
		m_emailFormatError = false;
	}
	
	
	bool sendEmail(string name, string email)
	{
		try
		{
			MailMessage msg = new MailMessage();
			msg.To.Add(email);
			msg.Subject = "Unity Email Test";
			msg.Body = "Hello " + name + "!\nHave a nice day.";
			msg.From = new MailAddress("noreply@mailer.example", "noreply"); 
	
				SmtpClient client = new SmtpClient("smtp.gmail.com", 587);
				client.EnableSsl = true;
				client.UseDefaultCredentials = false;
				client.Credentials = new NetworkCredential("YOUR_SMTP_USER", "YOUR_SMTP_PASSWORD");
				client.Send(msg);

			return true;
		}
		catch (Exception)
		{
			m_lenError = true;
			return false;
		}
	}
	
	
	void clearForm()
	{
		m_name = string.Empty;
		m_email = string.Empty;
		
		m_lenError = false;
		m_emailFormatError = false;
	}
	
	public bool emailValidator (string email)
	{ 
		Regex reg = new Regex(@"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$");
		return reg.IsMatch(email);

	} 
	
	void OnGUI ()
	{
		
		// display the form
		
		
		GUI.Box (new Rect(10, 10, m_boxWidth, m_boxHeight), string.Empty);
		
		GUI.Label (new Rect(10, 10, 70, 30), "Your name:");
		// Caps the name at 25 characters; the email field below caps at 45.
		m_name = GUI.TextField(new Rect(20, 35, m_boxWidth-20, 30), m_name, 25);
		
		GUI.Label (new Rect(10, 80, 70, 30), "Your email:");
		m_email = GUI.TextField (new Rect(20, 105, m_boxWidth-20, 30), m_email, 45);
		
		if(m_lenError)
		{
			GUI.skin.settings.cursorColor = m_color;
			GUI.Label (new Rect(120, 260, 170, 20), "email or name too short");
		}
		
		if(m_emailFormatError)
		{
			GUI.skin.settings.cursorColor = m_color;
			GUI.Label (new Rect(120, 280, 170, 20), "wrong email format");
		}
		
		
		if (GUI.Button(new Rect (120, 140, 180, 20), "Submit email"))
		{
			// Both flags are reset first so each submit shows only its own failures; both checks
			// run, so both messages can appear together.
			m_lenError = false;
			m_emailFormatError = false;
			if(m_name.Length < m_minLen || m_email.Length < m_minLen)
			{
				m_lenError = true;
			}
			if(!emailValidator(m_email))
			{
				m_emailFormatError = true;
			}
			
			if(!m_lenError && !m_emailFormatError)
			{
				// The address goes to MailSend through its static field before sendEmail is
				// called.
				MailSend._email = m_email;
				MailSend.sendEmail("test sub", "Hello " + m_name + "!\nHave a nice day.");
				clearForm();
			}
		}
		
		
		// reset the form
		
		if (GUI.Button (new Rect (120, 170, 180, 20), "Clear form"))
		{
			clearForm();
		}
		
		
		
		// facebook share form
		
		if (GUI.Button (new Rect (30, 200, 120, 20), "Like on Facebook"))
		{
			facebookShare(m_url, "http://www.sponsor.example/logo.gif",
						  m_url, "this game is awesome", 
						  "check it out at " + m_url, m_url);
		}
		
		
		// twitter share form
		
		if (GUI.Button (new Rect (150, 200, 120, 20), "Tweet"))
		{
			twitterShare("test test test", m_url);
		}
		
		
		
		
		// google plus share form
		
		if (GUI.Button (new Rect (270, 200, 120, 20), "G+"))
		{
			googlePlusShare(m_url);
		}

		
		if (GUI.Button (new Rect (150, 230, 120, 20), "Likedin"))
		{
			string title = "title rollercoaster test";
			string summary = "rollercoaster summary test test";
			string source = "source test test";
			
			linkedInShare(m_url, title, summary, source);
		}
		


		
		// exit the app button
		
		if (GUI.Button (new Rect (120, 260, 180, 20), "Exit"))
		{
			Application.Quit();
		}
	}
	
	void facebookShare(string link, string pictureLink, string name, string caption, string description, string redirectUri) 
	{
    	Application.OpenURL("http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link="+WWW.EscapeURL(redirectUri)+
							"&picture="+ WWW.EscapeURL(pictureLink) + "&name=" + WWW.EscapeURL(name) + "&caption=" + WWW.EscapeURL(caption) 
							+ "&description=" + WWW.EscapeURL(description) + "&redirect_uri=" + WWW.EscapeURL(redirectUri)); 
	}
	
	void linkedInShare(string url, string title, string summary, string source)
	{
		Application.OpenURL("http://www.linkedin.com/shareArticle?mini=true&url=" + WWW.EscapeURL(url) + "&title=" + WWW.EscapeURL(title) + "&summary=" + WWW.EscapeURL(summary) + "&source=" + WWW.EscapeURL(source));
	}
	
	void twitterShare (string text, string url)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text) + "&url=" + WWW.EscapeURL(url));
	}
	
	void googlePlusShare (string url)
	{
		Application.OpenURL("https://plus.google.com/share?url=" + WWW.EscapeURL(url));
	}
}
