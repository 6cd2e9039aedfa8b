/*
 * Sends one plain-text email over SMTP using settings held in properties, and logs the outcome of
 * each attempt to a text file. Callers set the server, addresses, subject, body, credentials, port
 * and SSL flag, then call SendMail. SendMail returns 1 when Send completes and 0 on any exception.
 * Both outcomes are appended, with a timestamp, to MailInfo.txt under the application base
 * directory.
 */
using System;

namespace dranono {
	public class Email {
		private string mSMTPServer = string.Empty;
		private string mFromAddress = string.Empty;
		private string mToAddress = string.Empty;
		private string mSubject = string.Empty;
		private string mMailBody = string.Empty;
		private string mUsername = string.Empty;
		private string mPassword = string.Empty;
		private int mSMTPPort;
		private bool mEnableSsl;

		public string SMTPServer {
			get { return mSMTPServer; }
			set {
				mSMTPServer = value;
			}
		}

		public string FromAddress {
			get { return mFromAddress; }
			set {
				mFromAddress = value;
			}
		}

		public string ToAddress {
			get { return mToAddress; }
			set {
				mToAddress = value;
			}
		}

		public string Subject {
			get { return mSubject; }
			set {
				mSubject = value;
			}
		}

		public string MailBody {
			get { return mMailBody; }
			set {
				mMailBody = value;
			}
		}

		public string Username {
			get { return mUsername; }
			set {
				mUsername = value;
			}
		}

		public string Password {
			get { return mPassword; }
			set {
				mPassword = value;
			}
		}

		public int SMTPPort {
			get { return mSMTPPort; }
			set {
				mSMTPPort = value;
			}
		}

		public bool EnableSsl {
			get { return mEnableSsl; }
			set {
				mEnableSsl = value;
			}
		}

		public int SendMail() {
			System.Net.Mail.MailMessage mailMessage = null;
			System.Net.Mail.SmtpClient smtpClient = null;
			int result = 0;
			try {
				mailMessage = new System.Net.Mail.MailMessage(FromAddress, ToAddress, Subject, MailBody);
				smtpClient = new System.Net.Mail.SmtpClient(SMTPServer);
				// Only a positive port overrides the client's default, so leaving SMTPPort at 0
				// keeps that default.
				if (SMTPPort > 0) {
					smtpClient.Port = SMTPPort;
				}
				// Credentials are set from the backing fields on every send.
				smtpClient.Credentials = new System.Net.NetworkCredential(mUsername, mPassword);
				smtpClient.EnableSsl = EnableSsl;
				smtpClient.Send(mailMessage);
				// result becomes 1 only after Send returns. The logging call after it swallows its
				// own errors, so it cannot move control into the catch block.
				result = 1;
				RecordMailErrInfo("Send Email Success!(Subject:" + Subject + DateTime.Now + ";From:" + FromAddress + ";To:" + ToAddress + ")\n");
			}
			catch (Exception ex) {
				RecordMailErrInfo("Send Email Failed!(Subject:" + Subject + ex.Message.ToString() + ";From:" + FromAddress + ";To:" + ToAddress + ")\n");
			}
			finally{
				// These null checks cover a throw that happens before either object was created.
				if (mailMessage != null) {
					mailMessage.Dispose();
				}
				if (smtpClient != null) {
					smtpClient.Dispose();
				}
			}
			return result;

		}
		private void RecordMailErrInfo(string errInfo) {
			string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\MailInfo.txt";
			try {
				// Write failures are ignored, so logging never changes SendMail's result.
				System.IO.File.AppendAllText(path, DateTime.Now + ":" + errInfo);
			} catch  {
			}
			
		}

	}
}
