/*
 * Sends a one-off text email to the fixed _email address over SMTP with SSL. It returns true on
 * success and false if any step throws; the exception itself is dropped.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;

public class MailSend : MonoBehaviour {

	public static string _email = "noreply@mailer.example";
	public static string _host = "smtp.gmail.com";
	public static int _port = 587;

	public static bool sendEmail(string subject, string content)
	{
		try{
			MailMessage mail = new MailMessage();
			
			mail.To.Add(_email);
			mail.Subject = subject;
			mail.Body = content;
			
			mail.From = new MailAddress("noreply@mailer.example" , "noreply");
			SmtpClient client = new SmtpClient(_host,_port);
			client.EnableSsl = true;
			client.UseDefaultCredentials = false;
			client.Credentials = new NetworkCredential("SMTP_USER_PLACEHOLDER", "SMTP_PASSWORD_PLACEHOLDER");
			
			// Send is synchronous, so the caller waits for the server's answer.
			client.Send(mail);
			return true;
		}
		catch(System.Exception)
		{
			return false;
		}
	}
}
