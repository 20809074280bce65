// Replacement for the EASendMail library (a licensed SMTP client that NuGet does not serve
// here), with only the members EMailer calls. It accepts no licence code: SendMail prints the
// refused mail's recipients and subject, then refuses it with an exception naming the licence,
// so no mail leaves.
using System;
using System.Collections.Generic;

namespace EASendMail
{
	public class MailAddress
	{
		string m_strAddress;

		public MailAddress(string strAddress)
		{
			m_strAddress = strAddress;
		}

		public override string ToString()
		{
			return m_strAddress;
		}
	}

	public class AddressCollection : List<MailAddress>
	{
		public void Add(string strAddress)
		{
			Add(new MailAddress(strAddress));
		}
	}

	public class SmtpMail
	{
		public MailAddress From;
		public AddressCollection To = new AddressCollection();
		public string Subject = "";
		public string TextBody = "";

		public SmtpMail(string strLicenseCode)
		{
		}

		public void Reset()
		{
			From = null;
			To = new AddressCollection();
			Subject = "";
			TextBody = "";
		}
	}

	public class SmtpServer
	{
		public string Server;
		public int Port;
		public string User = "";
		public string Password = "";

		public SmtpServer(string strServer, int nPort)
		{
			Server = strServer;
			Port = nPort;
		}
	}

	public class SmtpClient
	{
		public void SendMail(SmtpServer oServer, SmtpMail oMail)
		{
			Console.WriteLine("EASendMail stand-in: mail to " + String.Join(", ", oMail.To) + " \"" + oMail.Subject + "\" refused");
			throw new InvalidOperationException("EASendMail stand-in: no licence code is accepted, so no mail is sent");
		}

		public void Close()
		{
		}
	}
}
