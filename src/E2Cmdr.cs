using System.Collections.Generic;

using E2Json;

namespace AlarmPanelNamespace
{
	public enum E2Cmds { None, Acknowledge, Reset, Clear, Login, Logout };
	/// <summary>
	/// Hands commands from UI threads to the communication loop through a request queue and a
	/// response queue, and keeps track of the logged-in session.
	/// </summary>
	public class E2Commander
	{
		// this class encapsulates a e2 command so that we can perform work and then respond.
		protected class E2Command
		{
			static public ushort uiCmdIDCounter = 0;

			public E2Cmds m_cmd;
			public ushort cmdid;

			public uint unAdvId = 0;
			public string szUserName = "";
			public string szPassword = "";
			public string szResponse = "";
			
			public E2Command()
			{
				// Ids come from one static counter shared by all instances; the ushort wraps to 0
				// after 65535.
				cmdid = ++uiCmdIDCounter;
			}
		}

		Queue<E2Command> m_CmdReq = new Queue<E2Command>();	// front is the active queue (get next)  and back is were additions are made ( request after next )
		Queue<E2Command> m_CmdResp = new Queue<E2Command>();	// front is the active queue (get next)  and back is were additions are made ( request after next )

		bool m_blCmdSent = false;
		uint m_unSessionTimeout = 0;
		uint m_unLoginTimer = 0;

		string m_strUserName = "";
		string m_strPassword = "";
		bool m_blUserLoggedIn = false;
		int m_nAccessLevel = 0;

		public string UserName
		{
			get { return m_strUserName; }
			set { m_strUserName = value; }
		}

		public string Password
		{
			get { return m_strPassword; }
			set { m_strPassword = value; }
		}

		public bool UserLoggedIn
		{
			get { return m_blUserLoggedIn; }
			set { m_blUserLoggedIn = value; }
		}

		public string LoginUser(string user, string password)
		{
			E2Command cmd = new E2Command();

			cmd.m_cmd = E2Cmds.Login;
			cmd.szUserName = user;
			cmd.szPassword = password;

			// enter into cmd queue
			string msgResp = SendE2Command(cmd);

			return msgResp;

		}
		public string LogoutUser()
		{
			E2Command cmd = new E2Command();

			cmd.m_cmd = E2Cmds.Logout;
			
			// enter into cmd queue
			string msgResp = SendE2Command(cmd);

			return msgResp;

		}
		public string AckAdvisory(uint advID)
		{
			E2Command cmd = new E2Command();

			cmd.m_cmd = E2Cmds.Acknowledge;
			cmd.unAdvId = advID;


			return SendE2Command(cmd);
		}
		public string ResetAdvisory(uint advID)
		{
			E2Command cmd = new E2Command();

			cmd.m_cmd = E2Cmds.Reset;
			cmd.unAdvId = advID;

			
			return SendE2Command(cmd);
		}
		public string ClearAdvisory(uint advID)
		{
			E2Command cmd = new E2Command();

			cmd.m_cmd = E2Cmds.Clear;
			cmd.unAdvId = advID;

			

			return SendE2Command(cmd);
		}

		/// <summary>
		/// Must be called regularly from the communication loop. It handles at most one queued
		/// request per call, then advances the session timer by one.
		/// </summary>
		public void ProcessE2Commands(ref Json roJson)
		{
			// this function is called in the main commuication loop
			string szRet = "";
			E2Command cmd;

			// if there is a request, send that request
			// blocking
			if (m_CmdReq.Count > 0)
			{
				System.Threading.Monitor.Enter(m_CmdReq);
				// The count is checked again under the lock, since it may have changed after the
				// first, unlocked check.
				if (m_CmdReq.Count > 0)
				{
					cmd = m_CmdReq.Dequeue();
					szRet = ProcessE2Command(ref cmd, ref roJson);
					
					cmd.szResponse = szRet;

					System.Threading.Monitor.Enter(m_CmdResp);
					m_CmdResp.Enqueue(cmd);
					System.Threading.Monitor.Exit(m_CmdResp);
				}
				System.Threading.Monitor.Exit(m_CmdReq);
			}

			// update session count and timeout if needed
			if (m_blUserLoggedIn)
			{
				// Session length is counted in calls to this method; reaching the timeout returned
				// by the controller at login logs the user out both on the controller and locally.
				if (++m_unLoginTimer >= m_unSessionTimeout)
				{
					int nError = 0;
					roJson.clientLogout(ref nError);
					ClearActiveUser();
				}
			}
			
		}

		public void ClearActiveUser()
		{
			m_strUserName = "";
			m_strPassword = "";
			m_blUserLoggedIn = false;
			m_unLoginTimer = 0;
			m_unSessionTimeout = 0;
		}

		/// <summary>
		/// Reports whether an alarm action succeeded since the last call, and clears the flag so
		/// each success is reported only once.
		/// </summary>
		public bool CommandSent()
		{
			bool blCmdSent = false;

			if (m_blCmdSent)
				blCmdSent = true;

			m_blCmdSent = false;

			return blCmdSent;
		}

		/// <summary>
		/// Blocks the calling thread, polling every 100 ms, until the communication loop posts this
		/// command's reply; a blank string means the command produced no result.
		/// </summary>
		protected string SendE2Command(E2Command cmd)
		{
			// this function sends the command and waits for a reponse
			string ret = "";
			bool blError = false;

			if (cmd != null)
			{
				System.Threading.Monitor.Enter(m_CmdReq);
				try
				{
					m_CmdReq.Enqueue(cmd);
				}
				catch
				{
					blError = true;
				}
				finally
				{
					System.Threading.Monitor.Exit(m_CmdReq);
				}
			}

			if (blError == false)
			{
				// do wait for this command's own reply: replies come back in the order of the
				// requests, so one meant for an earlier caller stays at the front until it is taken
				bool blReplied = false;
				while (!blReplied)
				{
					System.Threading.Thread.Sleep(100);

					System.Threading.Monitor.Enter(m_CmdResp);
					blReplied = (m_CmdResp.Count > 0 && m_CmdResp.Peek().cmdid == cmd.cmdid);
					System.Threading.Monitor.Exit(m_CmdResp);
				}

				System.Threading.Monitor.Enter(m_CmdResp);
				try
				{
					E2Command oReply = m_CmdResp.Dequeue();
					if (oReply != null)
					{
						ret = oReply.szResponse;
					}
				}
				catch
				{
					blError = true;
				}
				finally
				{
					System.Threading.Monitor.Exit(m_CmdResp);
				}
			}

			return ret;
		}

		private string ProcessE2Command(ref E2Command cmd, ref Json roJson)
		{
			string szRet = "";
			bool blOk = false;

			switch (cmd.m_cmd)
			{
				case E2Cmds.Acknowledge:
				case E2Cmds.Reset:
				case E2Cmds.Clear:
					{
						// 0 ACK this advisory only
						// 1 RESET this advisory only
						// 2 CLEAR this advisory only
						// 3 MUTE the audible alarm; advisories are not effected

						string[] p = new string[1];
						p[0] = cmd.unAdvId.ToString();

						// The controller's string reply is passed back unchanged; the details form
						// treats "0" as success and "1" as access denied.
						szRet = roJson.setAlarmAction(cmd.m_cmd, p);
						if (szRet == "0")
						{
							m_blCmdSent = true;
						}

						// on user activity reset count to prevent logout
						m_unLoginTimer = 0;
					}
					break;

				case E2Cmds.Login:
					{
						int nErr = 0;
						int accessLevel = 0;
						int sessiontimeout = 0;
						blOk = roJson.clientLogin(ref nErr, cmd.szUserName, cmd.szPassword, ref accessLevel, ref sessiontimeout);
						if (blOk == true && nErr == 0)
						{
							szRet = "OK";

							m_strUserName = cmd.szUserName;
							m_strPassword = cmd.szPassword;
							m_nAccessLevel = accessLevel;
							m_unSessionTimeout = (uint)sessiontimeout;
							m_blUserLoggedIn = true;
						}
						else
						{
							// A failed login also clears any previous session, leaving no user
							// logged in.
							ClearActiveUser();
						}
					}
					break;

				case E2Cmds.Logout:
					{
						int nErr = 0;
						blOk = roJson.clientLogout(ref nErr);
						ClearActiveUser();

						if (nErr == 0)
						{
							szRet = "OK";
						}
					}
					break;

				default:
					break;
			}

			return szRet;

		}

	}
}
