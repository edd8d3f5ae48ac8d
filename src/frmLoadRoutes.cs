/*
 * Downloads a route load file from a sync server over HTTP and imports its codes, settings, routes
 * and meters into the local database, logging each step to a label. Make_Connect drives the
 * sequence: it asks the server whether a load file exists, then fetches it. Each fetch goes
 * through Make_Request, which writes the body to one download file, and then ParseXML, which loads
 * that file into the shared docXML and nodRoot fields. ParseXMLLoadFileExist and ParseXMLRoutes
 * read nodRoot, so each must follow its own ParseXML call. All of this runs on the UI thread, and
 * the Application.DoEvents calls let the label repaint and let clicks and key presses be handled
 * in the middle of a load.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.IO;
using System.Text;

namespace PriteTra
{
	public partial class frmLoadRoutes : Form
	{
		/// <summary>
		/// URL for the next Make_Request call. Make_Request takes no address argument, so
		/// Make_Connect sets this before each request.
		/// </summary>
		string s_Web_Request;
		public StringBuilder sb;
		private HttpWebResponse response;
		private HttpWebRequest request;
		/// <summary>
		/// Holds the parsed download. ParseXML creates it from the file, and ParseXMLRoutes later
		/// reloads it with the XML text found inside the first document.
		/// </summary>
		private XmlDocument docXML;
		/// <summary>
		/// Root element read by ParseXMLLoadFileExist and ParseXMLRoutes. It stays null until
		/// ParseXML first succeeds, so calling either of them earlier throws.
		/// </summary>
		private XmlElement nodRoot;

		public frmLoadRoutes()
		{
			InitializeComponent();
			btnMakeConnect.Focus();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private bool Make_Connect()
		{
			bool bRetCode, b_SomeThingFound;
			string sErrMessage, sResult, sDataReturn;

			sResult = "";
			sDataReturn = "";

			labelLog.Text = "";  //global clear of window
			// The two checks are separate so that both missing values are logged before the
			// combined test below aborts.
			if (GlobalVars.s_Sync_IP_Address.Length == 0)
			{
				sErrMessage = "The Sync IP Address is not configured.  Configure in settings.";
				labelLog.Text += sErrMessage + Environment.NewLine;
			}
			if (GlobalVars.s_Sync_Port.Length == 0)
			{
				sErrMessage = "The Sync Port is not configured.  Configure in settings.";
				labelLog.Text += sErrMessage + Environment.NewLine;
			}

			if ((GlobalVars.s_Sync_IP_Address.Length == 0) || (GlobalVars.s_Sync_Port.Length == 0))
			{
				sErrMessage = "Aborting Load Route procedure.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				// With this text, Handle_MakeConnect does not restore the first caption, and later
				// clicks only log a message, so this form instance cannot start another load.
				btnMakeConnect.Text = "Aborted.";
				return false;
			}

			sErrMessage = "Connecting to IP address: " + GlobalVars.s_Sync_IP_Address;
			labelLog.Text += sErrMessage + Environment.NewLine;
			sErrMessage = "---using port: " + GlobalVars.s_Sync_Port;
			labelLog.Text += sErrMessage + Environment.NewLine;
			sResult = "";
			Int32 errCode = 0;
			Application.DoEvents();

			// check if download file exists
			sErrMessage = "Checking to see if Load File exists.";
			labelLog.Text += sErrMessage + Environment.NewLine;
			s_Web_Request = "http://" + GlobalVars.s_Sync_IP_Address + ":" + GlobalVars.s_Sync_Port + "/PriteTraComm/XMLLoadFileExist";
			// Make_Request writes any network error text into sResult; the branch below logs its
			// own fixed message instead.
			bRetCode = Make_Request(ref sResult, ref errCode);
			if (!bRetCode)
			{
				sErrMessage = "Failed to Make Request";
				labelLog.Text += sErrMessage + Environment.NewLine;
				return bRetCode;
			}
			sErrMessage = "Getting response.";
			labelLog.Text += sErrMessage + Environment.NewLine;
			Application.DoEvents();
			//parse the XML, download file gets loaded into the docXML object
			bRetCode = ParseXML(ref sDataReturn, ref sResult, ref errCode);
			if (!bRetCode)
			{
				sErrMessage = "ParseXML for XMLLoadFileExist failed.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				bRetCode = false;
				return bRetCode;
			}
			Application.DoEvents();

			sErrMessage = "Checking response.";
			labelLog.Text += sErrMessage + Environment.NewLine;
			// Reset first because ParseXMLLoadFileExist leaves the flag untouched when the reply
			// does not hold exactly one result element, so that case reads as no load file.
			b_SomeThingFound = false;
			bRetCode = ParseXMLLoadFileExist(ref sResult, ref errCode, ref b_SomeThingFound);
			if (!bRetCode)
			{
				sErrMessage = "ParseXML for ParseXMLLoadFileExist failed.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				bRetCode = false;
				return bRetCode;
			}
			if(b_SomeThingFound)
			{
				sErrMessage = "The load file exists.";
				labelLog.Text += sErrMessage + Environment.NewLine;
			}
			else
			{
				sErrMessage = "The load file DOES NOT exist.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				bRetCode = false;
				return bRetCode;
			}
			Application.DoEvents();

			sErrMessage = "Retrieving Load File.";
			labelLog.Text += sErrMessage + Environment.NewLine;
			s_Web_Request = "http://" + GlobalVars.s_Sync_IP_Address + ":" + GlobalVars.s_Sync_Port + "/PriteTraComm/XMLLoadFile";
			// Writes to the same download file as the existence check, so the earlier reply is
			// overwritten once this succeeds.
			bRetCode = Make_Request(ref sResult, ref errCode);
			if (!bRetCode)
			{
				sErrMessage = "Failed to Make Request XMLLoadFile";
				labelLog.Text += sErrMessage + Environment.NewLine;
				return bRetCode;
			}
			sErrMessage = "Getting response.";
			labelLog.Text += sErrMessage + Environment.NewLine;
			Application.DoEvents();
			//parse the XML, download file gets loaded into the docXML object
			bRetCode = ParseXML(ref sDataReturn, ref sResult, ref errCode);
			if (!bRetCode)
			{
				sErrMessage = "ParseXML for XMLLoadFile failed.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				bRetCode = false;
				return bRetCode;
			}
			Application.DoEvents();

			sErrMessage = "Processing Load File.";
			// Assignment, not append: it replaces the connection messages logged so far, so the
			// route lines and counts start at the top of the label.
			labelLog.Text = sErrMessage + Environment.NewLine;
			bRetCode = ParseXMLRoutes(ref sResult, ref errCode);
			if (!bRetCode)
			{
				sErrMessage = "ParseXML for ParseXMLRoutes failed.";
				labelLog.Text += sErrMessage + Environment.NewLine;
				bRetCode = false;
				return bRetCode;
			}
			Application.DoEvents();

			// Hidden only after every step has succeeded, which leaves Close as the remaining
			// button.
			btnMakeConnect.Visible = false;

			sErrMessage = "Load Routes processing finished.";
			labelLog.Text += sErrMessage + Environment.NewLine;

			return bRetCode;
		}

		/// <summary>
		/// Issues a GET to s_Web_Request and streams the body into the download file. Only
		/// WebException is caught and turned into text; other exceptions (file or IO errors) reach
		/// the caller. The file and the response are closed either way.
		/// </summary>
		public bool Make_Request(ref string s_Err_Message, ref Int32 i_Err_Code)
		{
			bool bRetCode = true;
			FileStream st = null;

			// Both outputs are reset on entry, so a successful call returns an empty message and
			// code zero.
			sb = new StringBuilder();
			s_Err_Message = "";
			i_Err_Code = 0;
			try
			{
				request = (HttpWebRequest)WebRequest.Create(s_Web_Request);
				request.Method = "GET";
				// 30000 ms, that is 30 seconds, limits each read from the response stream. The
				// wait for the connection uses the request's separate Timeout, which is left at
				// its default.
				request.ReadWriteTimeout = 30000;
				request.AllowWriteStreamBuffering = true;
				request.UserAgent = "";
				request.KeepAlive = false;
				request.ContentType = "application/x-www-form-urlencoded";
				// GetResponse throws WebException both for connection failures and for HTTP error
				// statuses, so a non-success reply never opens or touches the download file.
				response = (HttpWebResponse)request.GetResponse();
				// we will save to the download file, and then we will read from file

				// open file
				Byte[] buffer = new Byte[1024];

				st = File.OpenWrite(Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName);
				// File.OpenWrite does not truncate an existing file. Without this, a reply shorter
				// than the previous download would leave old bytes after it and break the XML
				// parse.
				st.SetLength(0);

				// Use using to force the dispose, forces the close
				using (Stream stream = response.GetResponseStream())
				{
					// read from the input stream in 1K chunks and save to the output stream
					int bytesRead = stream.Read(buffer, 0, buffer.Length);

					// Read returns 0 only at the end of the stream, so a short read just writes
					// fewer bytes. For example, a 2500-byte body can be written as 1024, 1024 and
					// 452 bytes.
					while (bytesRead > 0)
					{
						// write to  to our file
						st.Write(buffer, 0, bytesRead);
						bytesRead = stream.Read(buffer, 0, buffer.Length);
					}
				}
				st.Flush();
			}
			catch (WebException ex)
			{
				s_Err_Message = "";
				switch (ex.Status)
				{
					case WebExceptionStatus.NameResolutionFailure:
						s_Err_Message = "Name Resolution Failure";
						break;
					case WebExceptionStatus.ConnectFailure:
						s_Err_Message = "Connection Failure";
						break;
					case WebExceptionStatus.ReceiveFailure:
						s_Err_Message = "Receive Failure";
						break;
					default:
						// Other statuses are formatted by their enum name. An HTTP 404 reply, for
						// example, arrives as ProtocolError and gives "Error No:ProtocolError".
						s_Err_Message = string.Format("Error No:{0}", ex.Status);
						break;
				}
				bRetCode = false;
			}
			finally
			{
				// close out file
				if (st != null)
				{
					st.Close();
				}
				if (response != null)
				{
					response.Close();
				}
			}
			return bRetCode;
		}

		private void Handle_MakeConnect()
		{
			// The button text doubles as the state: "1. Make Connect" when idle, "Abort Connect"
			// while a load runs and "Aborted." after an abort. The captions set in the designer
			// must match these literals exactly.
			if (btnMakeConnect.Text == "1. Make Connect")		//connecting
			{
				labelLog.Text += "Making connection." + Environment.NewLine;
				btnMakeConnect.Text = "Abort Connect";
				// Runs synchronously, so the log only changes between DoEvents calls. A failed
				// step gives the button back its first text, so the load can be tried again.
				if (!Make_Connect() && btnMakeConnect.Text == "Abort Connect")
				{
					btnMakeConnect.Text = "1. Make Connect";
				}
				return;
			}
			//otherwise, we are connected, now abort
			if (btnMakeConnect.Text == "Abort Connect")		//connecting
			{
				// Reached when a click or the 1 key is handled during one of Make_Connect's
				// DoEvents calls. Make_Connect reads neither this text nor the log, so its
				// remaining steps continue.
				labelLog.Text += "Aborting connection." + Environment.NewLine;
				btnMakeConnect.Text = "Aborted.";
				return;
			}
			if (btnMakeConnect.Text == "Aborted.")		//connecting
			{
				labelLog.Text += "Aborted already, stop clicking me." + Environment.NewLine;
				return;
			}
			return;
		}

		private void btnMakeConnect_Click(object sender, EventArgs e)
		{
			Handle_MakeConnect();
		}

		public bool ParseXML(ref string sErrCode, ref string sErrMessage, ref Int32 iErrCode)
		{
			bool bRetCode = true;

			// Parse XML and read data
			docXML = new XmlDocument();
			// A null resolver keeps the loader from fetching external DTDs or entities named in
			// the downloaded file.
			docXML.XmlResolver = null;
			try
			{
				// Only XmlException is caught here; a missing or locked download file throws out
				// to the caller.
				docXML.Load(Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName);
			}
			catch(XmlException x)
			{
				sErrMessage = x.Message;
				MessageBox.Show(sErrMessage);
				bRetCode = false;
			}
			if(!bRetCode)
			{
				return bRetCode;
			}
			// Set only after a successful load, so a failed parse leaves nodRoot on the previous
			// document's root.
			nodRoot = docXML.DocumentElement;

			return bRetCode;
		}

		public bool ParseXMLRoutes(ref string sErrMessage, ref Int32 iErrCode)
		{
			RouteItemClass oRouteItem;
			CodeItemClass oCodeItem;

			// GetElementsByTagName searches at every depth. The body is imported only when exactly
			// one such element exists; with zero or several, the method logs all-zero counts and
			// returns true.
			XmlNodeList nodeList = nodRoot.GetElementsByTagName("XMLLoadFileResult");
			Int32 iCount_Route_Updated, iCount_Route_Added;
			Int32 iCount_Meter_Updated, iCount_Meter_Added;
			Int32 iCount_Code_Updated, iCount_Code_Added;

			string sDataReturn = "";
			string sCommand = "";
			string sTableName, sCol1, sSetting_Value = "";
			bool bRouteProcessOk = true;

			iCount_Route_Updated = iCount_Route_Added = 0;
			iCount_Meter_Updated = iCount_Meter_Added = 0;
			iCount_Code_Updated = iCount_Code_Added = 0;

			if (nodeList.Count == 1)
			{
				bool bDeleteOk;
				XmlNode node;

				// first, beef up the XML
				string xmlResult;

				node = nodeList[0];
				// InnerText undoes the XML escaping, so text such as "&lt;Root&gt;..." becomes
				// markup that LoadXml parses as a new document. An XmlException from LoadXml is
				// not caught in this method.
				xmlResult = node.InnerText;
				//assuming the above contains the XML
				docXML.LoadXml(xmlResult);
				nodRoot = docXML.DocumentElement;

				//let us now delete the existing codes
				string sSQL = "delete from Code";
				try
				{
					// Every existing code is removed before the import, so codes absent from the
					// new file disappear. Only an exception stops the load here; a false result
					// still lets the import continue.
					bDeleteOk = GlobalVars.dbi.ExecuteNonQuery(sSQL, ref sErrMessage, ref iErrCode);
				}
				catch
				{
					bDeleteOk = false;
					return bDeleteOk;
				}

				// grab the skip codes
				// import the code items - skip code
				labelLog.Text += "Loading Codes." + Environment.NewLine;
				// One item object is reused for all skip and trouble codes, and each field is set
				// only when its element exists, so a code without s_Descr keeps the description of
				// the code before it.
				oCodeItem = new CodeItemClass();
				XmlNodeList nodeListSkipCode = nodRoot.GetElementsByTagName("Skip_Code");
				foreach (XmlNode node_Route_Header in nodeListSkipCode)
				{
					XmlNode node_01 = node_Route_Header.SelectSingleNode("s_Code");
					if (node_01 != null)
					{
						oCodeItem.s_Code = node_01.InnerText;
					}
					XmlNode node_02 = node_Route_Header.SelectSingleNode("s_Descr");
					if (node_02 != null)
					{
						oCodeItem.s_Descr = node_02.InnerText;
					}
					// "S" here and "T" in the trouble loop tell the two kinds apart within the
					// single Code table.
					oCodeItem.s_Code_Type = "S";

					bRouteProcessOk = GlobalVars.dbi.CodeItemAddorUpdate(oCodeItem, ref sErrMessage,
						ref iErrCode, ref iCount_Code_Updated,
						ref iCount_Code_Added);
					// A failure ends only this loop. The trouble-code loop below still runs and
					// overwrites bRouteProcessOk.
					if (!bRouteProcessOk)
					{
						labelLog.Text += sErrMessage + Environment.NewLine;
						break;
					}
				}

				// grab the trouble codes
				// import the code items - trouble code
				XmlNodeList nodeListTroubleCode = nodRoot.GetElementsByTagName("Trouble_Code");
				foreach (XmlNode node_Route_Header in nodeListTroubleCode)
				{
					XmlNode node_01 = node_Route_Header.SelectSingleNode("s_Code");
					if (node_01 != null)
					{
						oCodeItem.s_Code = node_01.InnerText;
					}
					XmlNode node_02 = node_Route_Header.SelectSingleNode("s_Descr");
					if (node_02 != null)
					{
						oCodeItem.s_Descr = node_02.InnerText;
					}
					oCodeItem.s_Code_Type = "T";

					bRouteProcessOk = GlobalVars.dbi.CodeItemAddorUpdate(oCodeItem, ref sErrMessage,
						ref iErrCode, ref iCount_Code_Updated,
						ref iCount_Code_Added);
					if (!bRouteProcessOk)
					{
						labelLog.Text += sErrMessage + Environment.NewLine;
						break;
					}
				}

				// next, lets check to see if we should get the setting for AutoFillZeroReading.
				// grab the HHParms
				XmlNode node_Parms = nodRoot.SelectSingleNode("HHParams");
				// SelectSingleNode with a bare name matches only a direct child of the root,
				// unlike the GetElementsByTagName calls. When HHParams is missing, both globals
				// and their Setting rows keep their current values.
				if (node_Parms != null)
				{
					XmlNode node_01 = node_Parms.SelectSingleNode("b_AutoFillZeroReading");

					sDataReturn = "";

					if (node_01 != null)
					{
						//let us see if the string is true
						string s = node_01.InnerText;
						// The match is exact and case-sensitive: "true" turns the setting on,
						// while "True", "1" or an empty element turn it off.
						if (s == "true")
						{
							GlobalVars.b_AutoFillZeroReading = true;
							sDataReturn = "true";
						}
						else
						{
							GlobalVars.b_AutoFillZeroReading = false;
							sDataReturn = "false";
						}

						// write setting into local SQLCE
						// first lets see if it currently exists
						sTableName = "Setting";
						sCol1 = "s_Code";
						sCommand = "i_SettingID = " + (int)db.eSettingID.e_Setting_AutoZeroFillRead;
						// The lookup serves as an existence test for the setting row: a true
						// result leads to an update, anything else to an insert.
						if (GlobalVars.dbi.SelectReturnStringCol(sTableName, sCommand, sCol1, ref sSetting_Value, ref sErrMessage, ref iErrCode))
						{
							// we are here, then the record exists
							sCommand = "update Setting set s_Code = '" + sDataReturn + "' where i_SettingID = " +
									   (int)db.eSettingID.e_Setting_AutoZeroFillRead;

							// A failed write is only reported. The in-memory flag set above stays
							// in effect and the load goes on.
							if (!GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode))
							{
								MessageBox.Show("Could not update AutoZeroFillRead");
							}
						}
						else
						{
							// we are here, the record was not selected.  so lets insert
							sCommand = "insert into Setting (i_SettingID, s_Code) values (" +
									   (int)db.eSettingID.e_Setting_AutoZeroFillRead + ", '" +
									   sDataReturn + "')";

							if (!GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode))
							{
								MessageBox.Show("Could not update AutoZeroFillRead");
							}
						}
					}

					// next, lets check to see if we should get the setting for PromptForPartialUploads.
					node_01 = node_Parms.SelectSingleNode("b_PromptForPartialUploads");

					sDataReturn = "";

					if (node_01 != null)
					{
						//let us see if the string is true
						string s = node_01.InnerText;
						// The same exact, case-sensitive "true" test as for the
						// AutoFillZeroReading setting above.
						if (s == "true")
						{
							GlobalVars.b_PromptForPartialUploads = true;
							sDataReturn = "true";
						}
						else
						{
							GlobalVars.b_PromptForPartialUploads = false;
							sDataReturn = "false";
						}

						// write setting into local SQLCE
						// first lets see if it currently exists
						sTableName = "Setting";
						sCol1 = "s_Code";
						sCommand = "i_SettingID = " + (int)db.eSettingID.e_Setting_PromptForPartialUploads;
						if (GlobalVars.dbi.SelectReturnStringCol(sTableName, sCommand, sCol1, ref sSetting_Value, ref sErrMessage, ref iErrCode))
						{
							// we are here, then the record exists
							sCommand = "update Setting set s_Code = '" + sDataReturn + "' where i_SettingID = " +
									   (int)db.eSettingID.e_Setting_PromptForPartialUploads;

							if (!GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode))
							{
								MessageBox.Show("Could not update PromptForPartialUploads");
							}
						}
						else
						{
							// we are here, the record was not selected.  so lets insert
							sCommand = "insert into Setting (i_SettingID, s_Code) values (" +
									   (int)db.eSettingID.e_Setting_PromptForPartialUploads + ", '" +
									   sDataReturn + "')";

							if (!GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode))
							{
								MessageBox.Show("Could not update PromptForPartialUploads");
							}
						}
					}
				}

				// This reflects the trouble-code loop when it ran, otherwise the skip-code loop.
				// The route and meter loops below overwrite it.
				if (!bRouteProcessOk)
				{
					labelLog.Text += sErrMessage + Environment.NewLine;
				}

				// import the 1 or more routes - lets only do the header_header (grabbing the routelist info though)

				labelLog.Text += "Loading Route(s):";

				XmlNodeList nodeListRouteHeaderHeader = nodRoot.GetElementsByTagName("Route_List");
				// As with codes, one route object is reused, so a route missing an element
				// inherits that value from the previous route.
				oRouteItem = new RouteItemClass();
				foreach (XmlNode node_Route_Header in nodeListRouteHeaderHeader)
				{
					XmlNode node_01 = node_Route_Header.SelectSingleNode("s_RouteNo");
					if (node_01 != null)
					{
						oRouteItem.s_RouteNo = node_01.InnerText;
					}
					// Route numbers go on one log line, separated by spaces; the newline written
					// after the loops ends that line.
					labelLog.Text += " " + oRouteItem.s_RouteNo;
					Application.DoEvents();
					XmlNode node_04 = node_Route_Header.SelectSingleNode("d_Created");
					if (node_04 != null)
					{
						try
						{
							// DateTime.Parse uses the device's current culture. Text it cannot
							// read becomes DateTime.MinValue rather than stopping the load.
							oRouteItem.d_Created = DateTime.Parse(node_04.InnerText);
						}
						catch
						{
							oRouteItem.d_Created = DateTime.MinValue;
						}
					}
					XmlNode node_05 = node_Route_Header.SelectSingleNode("d_Sent_To_Collector");
					if (node_05 != null)
					{
						try
						{
							oRouteItem.d_Sent_To_Collector = DateTime.Parse(node_05.InnerText);
						}
						catch
						{
							oRouteItem.d_Sent_To_Collector = DateTime.MinValue;
						}
					}
					// Every imported route gets the fixed date 1901-01-01 as its return from the
					// collector.
					oRouteItem.d_Returned_From_Collector = DateTime.Parse("1901-01-01");
					XmlNode node_06 = node_Route_Header.SelectSingleNode("i_Meter_Count");
					if (node_06 != null)
					{
						try
						{
							oRouteItem.i_Meter_Count = Convert.ToInt32(node_06.InnerText);
							// The missed count starts equal to the meter count, so a value of "40"
							// sets both to 40. If the text is not a valid Int32, such as "40.5",
							// only the meter count is reset to 0.
							oRouteItem.i_Missed_Count = oRouteItem.i_Meter_Count;
						}
						catch
						{
							oRouteItem.i_Meter_Count = 0;
						}
					}
					XmlNode node_08 = node_Route_Header.SelectSingleNode("i_Keyed_Read_Count");
					if (node_08 != null)
					{
						try
						{
							oRouteItem.i_Keyed_Read_Count = Convert.ToInt32(node_08.InnerText);
						}
						catch
						{
							oRouteItem.i_Keyed_Read_Count = 0;
						}
					}
					XmlNode node_09 = node_Route_Header.SelectSingleNode("i_Probe_Read_Count");
					if (node_09 != null)
					{
						try
						{
							oRouteItem.i_Probe_Read_Count = Convert.ToInt32(node_09.InnerText);
						}
						catch
						{
							oRouteItem.i_Probe_Read_Count = 0;
						}
					}
					XmlNode node_10 = node_Route_Header.SelectSingleNode("i_RF_Read_Count");
					if (node_10 != null)
					{
						try
						{
							oRouteItem.i_RF_Read_Count = Convert.ToInt32(node_10.InnerText);
						}
						catch
						{
							oRouteItem.i_RF_Read_Count = 0;
						}
					}

					// There is no break here. Each route's result replaces the last one, so a
					// failed route does not stop the next, and only the last route's result
					// carries forward.
					bRouteProcessOk = GlobalVars.dbi.RouteItemAddorUpdate(oRouteItem, ref sErrMessage,
						ref iErrCode, ref iCount_Route_Updated,
						ref iCount_Route_Added);
				}

				// import the meter items per route

				XmlNodeList nodeListMeter = nodRoot.GetElementsByTagName("Meter_List");
				foreach (XmlNode node_Meter in nodeListMeter)
				{
					// The first failing meter ends the loop, and its false result becomes the
					// method's return value. Meters after it are not imported.
					bRouteProcessOk = ParseXMLRoutes_LoadMeter(node_Meter,
												ref iCount_Meter_Added, ref iCount_Meter_Updated,
												ref sErrMessage, ref iErrCode);
					if (!bRouteProcessOk)
					{
						break;
					}
				}


			}
			labelLog.Text += Environment.NewLine;
			Application.DoEvents();

			sDataReturn = "Routes added: " + iCount_Route_Added.ToString() +
									   " updated: " + iCount_Route_Updated.ToString();
			labelLog.Text += sDataReturn + Environment.NewLine;

			sDataReturn = "Meters added: " + iCount_Meter_Added.ToString() +
									   " updated: " + iCount_Meter_Updated.ToString();
			labelLog.Text += sDataReturn + Environment.NewLine;

			sDataReturn = "Codes added: " + iCount_Code_Added.ToString() +
									   " updated: " + iCount_Code_Updated.ToString();
			labelLog.Text += sDataReturn + Environment.NewLine;

			Application.DoEvents();
			// Returns the last flag assigned: the meter loop's when any Meter_List exists,
			// otherwise the last route's, otherwise the one from the code loops.
			return bRouteProcessOk;
		}

		public bool ParseXMLRoutes_LoadMeter(XmlNode node_Meter,
												ref Int32 i_Count_Meter_Added,
												ref Int32 i_Count_Meter_Updated,
												ref string sErrMessage, ref Int32 iErrCode)
		{
			// A fresh item is created for each meter, unlike the reused route and code objects, so
			// missing elements fall back to MeterItemClass defaults instead of the previous
			// meter's values.
			MeterItemClass oMeterItem = new MeterItemClass();
			bool bRouteProcessOk = true;

			XmlNode node_01 = node_Meter.SelectSingleNode("s_RouteNo");
			if (node_01 != null)
			{
				oMeterItem.s_RouteNo = node_01.InnerText;
			}
			XmlNode node_02 = node_Meter.SelectSingleNode("s_AccountID");
			if (node_02 != null)
			{
				oMeterItem.s_AccountID = node_02.InnerText;
			}
			XmlNode node_03 = node_Meter.SelectSingleNode("s_Service_No");
			if (node_03 != null)
			{
				oMeterItem.s_Service_No = node_03.InnerText;
			}
			XmlNode node_04 = node_Meter.SelectSingleNode("s_Name");
			if (node_04 != null)
			{
				oMeterItem.s_Name = node_04.InnerText;
			}
			// strings must not be breached with single or double ticks
			oMeterItem.s_Name = oMeterItem.s_Name.Replace("'", "");
			// Stripping runs even when s_Name was absent, so the field must already hold a
			// non-null default or Replace throws. For example, Joe's "Diner" becomes Joes Diner.
			oMeterItem.s_Name = oMeterItem.s_Name.Replace("\"", "");

			XmlNode node_05 = node_Meter.SelectSingleNode("s_Address1");
			if (node_05 != null)
			{
				oMeterItem.s_Address1 = node_05.InnerText;
			}
			// strings must not be breached with single or double ticks
			oMeterItem.s_Address1 = oMeterItem.s_Address1.Replace("'", "");
			oMeterItem.s_Address1 = oMeterItem.s_Address1.Replace("\"", "");

			XmlNode node_06 = node_Meter.SelectSingleNode("s_Address2");
			if (node_06 != null)
			{
				oMeterItem.s_Address2 = node_06.InnerText;
			}
			// strings must not be breached with single or double ticks
			oMeterItem.s_Address2 = oMeterItem.s_Address2.Replace("'", "");
			oMeterItem.s_Address2 = oMeterItem.s_Address2.Replace("\"", "");

			XmlNode node_08 = node_Meter.SelectSingleNode("s_Meter_Status");
			if (node_08 != null)
			{
				oMeterItem.s_Meter_Status = node_08.InnerText;
			}
			XmlNode node_09 = node_Meter.SelectSingleNode("s_Meter_Type");
			if (node_09 != null)
			{
				oMeterItem.s_Meter_Type = node_09.InnerText;
			}
			XmlNode node_10 = node_Meter.SelectSingleNode("i_Meter_Read_Sequence");
			if (node_10 != null)
			{
				try
				{
					// Each numeric element goes through Convert.ToInt32. Text like "007" gives 7,
					// while empty, non-numeric or out-of-range text throws and falls back to 0.
					oMeterItem.i_Meter_Read_Sequence = Convert.ToInt32(node_10.InnerText);
				}
				catch
				{
					oMeterItem.i_Meter_Read_Sequence = 0;
				}
			}
			XmlNode node_11 = node_Meter.SelectSingleNode("s_Meter_Category");
			if (node_11 != null)
			{
				oMeterItem.s_Meter_Category = node_11.InnerText;
			}
			XmlNode node_12 = node_Meter.SelectSingleNode("s_Text_Prompt");
			if (node_12 != null)
			{
				oMeterItem.s_Text_Prompt = node_12.InnerText;
			}
			XmlNode node_13 = node_Meter.SelectSingleNode("s_Read_Direction");
			if (node_13 != null)
			{
				oMeterItem.s_Read_Direction = node_13.InnerText;
			}
			XmlNode node_14 = node_Meter.SelectSingleNode("i_Number_Of_Dials");
			if (node_14 != null)
			{
				try
				{
					oMeterItem.i_Number_Of_Dials = Convert.ToInt32(node_14.InnerText);
				}
				catch
				{
					oMeterItem.i_Number_Of_Dials = 0;
				}
			}
			XmlNode node_15 = node_Meter.SelectSingleNode("i_Number_Of_Decimals");
			if (node_15 != null)
			{
				try
				{
					oMeterItem.i_Number_Of_Decimals = Convert.ToInt32(node_15.InnerText);
				}
				catch
				{
					oMeterItem.i_Number_Of_Decimals = 0;
				}
			}
			XmlNode node_16 = node_Meter.SelectSingleNode("s_Read_Method");
			if (node_16 != null)
			{
				oMeterItem.s_Read_Method = node_16.InnerText;
			}
			XmlNode node_17 = node_Meter.SelectSingleNode("i_Previous_Reading");
			if (node_17 != null)
			{
				try
				{
					oMeterItem.i_Previous_Reading = Convert.ToInt32(node_17.InnerText);
				}
				catch
				{
					oMeterItem.i_Previous_Reading = 0;
				}
			}
			XmlNode node_18 = node_Meter.SelectSingleNode("i_High_Consumption");
			if (node_18 != null)
			{
				try
				{
					oMeterItem.i_High_Consumption = Convert.ToInt32(node_18.InnerText);
				}
				catch
				{
					oMeterItem.i_High_Consumption = 0;
				}
			}
			XmlNode node_19 = node_Meter.SelectSingleNode("i_Low_Consumption");
			if (node_19 != null)
			{
				try
				{
					oMeterItem.i_Low_Consumption = Convert.ToInt32(node_19.InnerText);
				}
				catch
				{
					oMeterItem.i_Low_Consumption = 0;
				}
			}
			XmlNode node_20 = node_Meter.SelectSingleNode("i_High_Reading");
			if (node_20 != null)
			{
				try
				{
					oMeterItem.i_High_Reading = Convert.ToInt32(node_20.InnerText);
				}
				catch
				{
					oMeterItem.i_High_Reading = 0;
				}
			}
			XmlNode node_21 = node_Meter.SelectSingleNode("i_Low_Reading");
			if (node_21 != null)
			{
				try
				{
					oMeterItem.i_Low_Reading = Convert.ToInt32(node_21.InnerText);
				}
				catch
				{
					oMeterItem.i_Low_Reading = 0;
				}
			}
			XmlNode node_22 = node_Meter.SelectSingleNode("s_Read_Type");
			if (node_22 != null)
			{
				oMeterItem.s_Read_Type = node_22.InnerText;
			}
			XmlNode node_23 = node_Meter.SelectSingleNode("s_ERT_ID");
			if (node_23 != null)
			{
				oMeterItem.s_ERT_ID = node_23.InnerText;
			}
			XmlNode node_24 = node_Meter.SelectSingleNode("s_Tag_ID");
			if (node_24 != null)
			{
				oMeterItem.s_Tag_ID = node_24.InnerText;
			}
			XmlNode node_25 = node_Meter.SelectSingleNode("s_Reader_Note");
			if (node_25 != null)
			{
				oMeterItem.s_Reader_Note = node_25.InnerText;
			}
			XmlNode node_26 = node_Meter.SelectSingleNode("s_Location");
			if (node_26 != null)
			{
				oMeterItem.s_Location = node_26.InnerText;
			}
			XmlNode node_27 = node_Meter.SelectSingleNode("s_MeterID");
			if (node_27 != null)
			{
				oMeterItem.s_MeterID = node_27.InnerText;
			}

			// stick the meter into the database as part of the route
			bRouteProcessOk = GlobalVars.dbi.MeterItemAddorUpdate(oMeterItem, ref sErrMessage,
														ref iErrCode, ref i_Count_Meter_Added,
														ref i_Count_Meter_Updated);
			if (!bRouteProcessOk)
			{
				// Assignment replaces the whole log with the failing meter's account and service
				// number, followed on the next line by the database error.
				labelLog.Text = "Unable to add meter: " + oMeterItem.s_AccountID + "/" + oMeterItem.s_Service_No + Environment.NewLine;
				labelLog.Text += sErrMessage + Environment.NewLine;
			}

			return bRouteProcessOk;
		}

		public bool ParseXMLLoadFileExist(ref string sErrMessage, ref Int32 iErrCode, ref bool b_XMLLoadFileExists)
		{
			string sDataReturn;

			XmlNodeList nodeList = nodRoot.GetElementsByTagName("XMLLoadFileExistResult");
			bool bRouteProcessOk = true;
			if (nodeList.Count == 1)
			{
				XmlNode node;

				node = nodeList[0];
				// The reply counts as true when the upper-cased text contains TRUE anywhere, so
				// "true" and "True" both match.
				sDataReturn = node.InnerText.ToUpper();
				if (sDataReturn.Contains("TRUE"))
				{
					b_XMLLoadFileExists = true;
				}
				else
				{
					b_XMLLoadFileExists = false;
				}
			}
			// Returns true on every path; the answer comes back only through b_XMLLoadFileExists.
			return bRouteProcessOk;

		}

		private void frmLoadRoutes_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees these keys before the focused button. Keys 0 and
			// 1 mirror the numbered button captions, and key 1 goes through the same text-driven
			// states as a click.
			if (e.KeyCode == Keys.D0)
			{
				Close();
			}
			if (e.KeyCode == Keys.D1)
			{
				Handle_MakeConnect();
			}
		}

	}
}
