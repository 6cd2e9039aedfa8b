/*
 * Sends one message through dranono.Email to the local SMTP server and finds it in the server's
 * mail folder. It then checks that a bad recipient gives 0 and writes a failure note to
 * MailInfo.txt.
 */
using System;
using System.IO;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// dranono.Email.SendMail against the SMTP server on loopback that the test command starts.
	/// </summary>
	public class MailTests
	{
		private static dranono.Email NewMail(string to)
		{
			dranono.Email mail = new dranono.Email();
			mail.SMTPServer = "127.0.0.1";
			mail.SMTPPort = int.Parse(Environment.GetEnvironmentVariable("SMTP_PORT"));
			mail.FromAddress = "recorder@example.com";
			mail.ToAddress = to;
			// A fresh GUID in the subject picks this message out from any left by earlier runs.
			mail.Subject = "Missed call " + Guid.NewGuid().ToString("N");
			mail.MailBody = "Call from 13800000000";
			return mail;
		}

		[Fact]
		public void SendMailDeliversTheMessageOrLogsTheFailure()
		{
			string mailInfo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MailInfo.txt");
			// Deleted first so the failure text found below comes from this run.
			File.Delete(mailInfo);
			dranono.Email mail = NewMail("agent@example.com");
			Assert.Equal(1, mail.SendMail());

			string received = null;
			foreach (string file in Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("SMTP_MAILDIR"), "new")))
			{
				string text = File.ReadAllText(file);
				if (text.Contains(mail.Subject))
				{
					received = text;
				}
			}
			Assert.NotNull(received);
			Assert.Contains("From: recorder@example.com", received);
			Assert.Contains("Call from 13800000000", received);

			Assert.Equal(0, NewMail("not an address").SendMail());
			Assert.Contains("Send Email Failed!", File.ReadAllText(mailInfo));
		}
	}
}
