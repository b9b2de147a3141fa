/*
 * Routes report output to one of four back ends and builds the fixed-order parameter lists those
 * back ends receive. The outputReport overloads fill in defaults and end in the full overload,
 * which reads the report kind through CodeUtil and hands off to direct print, web, OpenXML or an
 * external hmsrepboot.exe process. reportUriDen, reportSirDen, reportKanriNormal and reportSeikyu
 * turn a named parameter map into a positional ArrayList, read per-kind settings through CodeUtil,
 * and call outputReport once per configured report code. reportSeikyu can delegate to
 * reportUriDen. The slot indices written after the Add calls must stay in step with the Add order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace torrelio
{
	/// <summary>
	/// Holds only static members; being abstract, it cannot be instantiated.
	/// </summary>
	public abstract class ReportCaller
	{
		/// <summary>
		/// Passes empty printer-key parts; the OpenXML and Direct paths test them with
		/// IsNullOrEmpty, so they count as absent.
		/// </summary>
		public static bool outputReport(string pid, bool isPreview, ArrayList paramList, bool needConfirm)
		{
			return outputReport(pid, isPreview, paramList, needConfirm, "", "");
		}

		public static bool outputReport(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd)
		{
			return outputReport(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, "");
		}

		/// <summary>
		/// Supplies isMessage true and a local successFlg, so callers of this overload learn of an
		/// OpenXML failure only through the message box.
		/// </summary>
		public static bool outputReport(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd, string sessionId)
		{
			bool successFlg = false;
			return outputReport(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, sessionId, true, ref successFlg);
		}

		/// <summary>
		/// The kind is koumoku1 of CodeUtil entry ("97", pid). "Direct" and "Web" are checked
		/// first. After that, any kind other than "Excel" goes to OpenXML when the reportOpenXML
		/// app setting is "1" or the kind is "OpenXML", and everything else goes to the Excel
		/// process. Example: kind "" with the setting "1" goes to OpenXML; the same kind with "0"
		/// goes to Excel. successFlg and isMessage are used only on the OpenXML path, and sessionId
		/// only reaches Direct and Web.
		/// </summary>
		public static bool outputReport(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd, string sessionId, bool isMessage, ref bool successFlg)
		{
			string kind = CodeUtil.getValue("97", pid, "koumoku1");

			if ("Direct".Equals(kind))
			{
				return outputReportDirect(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, sessionId);
			}
			else if ("Web".Equals(kind))
			{
				return outputReportWeb(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, sessionId);
			}
			else if (!"Excel".Equals(kind) &&
					 ("1".Equals(ConfigUtil.getAppConfig("reportOpenXML")) ||
					  "OpenXML".Equals(kind)))
			{
				return outputReportOpenXML(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, isMessage, ref successFlg);
			}
			else
			{
				return outputReportExcel(pid, isPreview, paramList, needConfirm);
			}
		}

		private static bool outputReportExcel(string pid, bool isPreview, ArrayList paramList, bool needConfirm)
		{
			if (needConfirm)
			{
				if (DialogResult.OK != MessageUtil.showMessage("HMSVCOMN_11"))
				{
					return true;  // キャンセル時は true を返す
				}
			}

			string argList = "";
			argList = isPreview ? "1" : "0";

			// Pieces are joined with U+0008 and turned into spaces only when the process is
			// started.
			argList += "\u0008" + pid;

			// Every element of paramList must be a string; the foreach cast throws for any other
			// type.
			foreach (string param in paramList)
			{
				string sVal = ("@" + param);
				if (sVal.IndexOf(' ') >= 0)
				{
					sVal = "\"" + sVal + "\"";
				}
				argList += "\u0008" + sVal;
			}

            int processId = FileUtil.execProcess("hmsrepboot.exe", argList.Replace("\u0008", " "));

			// A process id of 0 is treated as a failed launch.
			bool ok = processId != 0;

			if (!ok)
			{
				MessageUtil.showMessage("HMSVCOMN_05");
				return true;
			}
			return true;
		}

		/// <summary>
		/// Always shows the failure message and discards the success flag.
		/// </summary>
		private static bool outputReportOpenXML(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd)
		{
			bool successFlg = false;
			return outputReportOpenXML(pid, isPreview, paramList, needConfirm, sMstKbn, sHanCd, true, ref successFlg);
		}

		/// <summary>
		/// Builds the same sequence as the Excel path (flag, pid, parameters) but without "@"
		/// prefixes or quoting. It splits the sequence back into a string array for
		/// ReportUtil.printMain and passes a printer id when both key parts are given. successFlg
		/// is set from printMain before any message, so a caller with isMessage false can still
		/// detect failure. Always returns true.
		/// </summary>
		private static bool outputReportOpenXML(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd, bool isMessage, ref bool successFlg)
		{
			if (needConfirm)
			{
				if (DialogResult.OK != MessageUtil.showMessage("HMSVCOMN_11"))
				{
					return true;  // キャンセル時は true を返す
				}
			}

			string argList = "";
			argList = isPreview ? "1" : "0";

			argList += "\u0008" + pid;

			foreach (string param in paramList)
			{
				// After the split, element 0 is the preview flag, element 1 the pid, and
				// paramList[0] becomes element 2.
				argList += "\u0008" + param;
			}

			ReportUtil ru = new ReportUtil();

			string prnId = "";
			// The printer key is sMstKbn, a hyphen, then sHanCd; for example, M and K give "M-K".
			// If either part is empty, prnId stays "".
			if (!string.IsNullOrEmpty(sMstKbn) && !string.IsNullOrEmpty(sHanCd))
			{
				prnId = PrinterUtil.getPrinterId(sMstKbn + "-" + sHanCd);
			}

            bool ok = ru.printMain(argList.Split(new string[] { "\u0008" },StringSplitOptions.None), prnId);
			successFlg = ok;

			if (!ok && isMessage)
			{
				MessageUtil.showMessage("HMSVCOMN_05");
				return true;
			}
			return true;
		}

		/// <summary>
		/// Asks SystemUtil for the result rows, lets the user pick a printer, then prints through
		/// ReportDirect. Cancelling the confirmation or the printer dialog returns true, and so
		/// does an empty result set, after showing HMSVCOMN_05. Otherwise the result is
		/// ReportDirect.run's.
		/// </summary>
		private static bool outputReportDirect(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd, string sessionId)
		{
			if (needConfirm)
			{
				if (DialogResult.OK != MessageUtil.showMessage("HMSVCOMN_11"))
				{
					return true;  // キャンセル時は true を返す
				}
			}
            
			ArrayList results = SystemUtil.getDirectReportResults(pid, paramList, sessionId);
			if (results.Count < 1)
			{
				MessageUtil.showMessage("HMSVCOMN_05");
				return true;
			}

			SelectPrinterForm printform = new SelectPrinterForm();
			// The same hyphen-joined key as the OpenXML path; it is set as KinoId only when both
			// parts are non-empty.
			if (!string.IsNullOrEmpty(sMstKbn) && !string.IsNullOrEmpty(sHanCd))
			{
				printform.KinoId = sMstKbn + "-" + sHanCd;
			}
			printform.ShowDialog();
			// If the printer dialog is cancelled, it is disposed and returns early.
			if (!printform.PrintFlg)
			{
				printform.Dispose();
				return true;
			}

			string printerName = printform.SelectPrinterName;
			printform.Dispose();
			printform = null;

			ReportDirect d = new ReportDirect();
			return d.run(pid, results, printerName);
		}

		/// <summary>
		/// Gets report info from SystemUtil for the pid, parameters and session, then returns
		/// ReportWeb.run's result. isPreview and sessionId are forwarded; sMstKbn and sHanCd are
		/// not used on this path.
		/// </summary>
		private static bool outputReportWeb(string pid, bool isPreview, ArrayList paramList, bool needConfirm, string sMstKbn, string sHanCd, string sessionId)
		{
			if (needConfirm)
			{
				if (DialogResult.OK != MessageUtil.showMessage("HMSVCOMN_11"))
				{
					return true;  // キャンセル時は true を返す
				}
			}

			string reportInfo = SystemUtil.getWebReportInfo(pid, paramList, sessionId);
			ReportWeb r = new ReportWeb();
			return r.run(pid, sessionId, reportInfo, isPreview);
		}

		private static string getReportParamValue(Hashtable paramMap, string sKey)
		{
			// A missing key becomes "", so every slot of the built lists is filled even when the
			// caller omits a condition. A present value that is not a string throws on the cast.
			return paramMap.ContainsKey(sKey) ? (string)paramMap[sKey] : "";
		}

		/// <summary>
		/// For callers that do not need the list of produced PDF file names.
		/// </summary>
		public static bool reportUriDen(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview)
		{
			ArrayList outputFilenameList = new ArrayList();
			return reportUriDen(sMstKbn, sKind, paramMap, sFilename, isPreview, outputFilenameList);
		}

		/// <summary>
		/// Builds a 50-slot list from paramMap. For each code taken from koumoku1 (a "combo " list
		/// or sKind itself), it outputs up to four reports named in koumoku1 to koumoku4 of that
		/// code's object. One list object is reused for every report, and slots 5, 6, 8, 9, 11 to
		/// 15, 47 and 48 are rewritten per report, so a value set for one report carries into the
		/// next unless it is overwritten. Always returns true.
		/// </summary>
		public static bool reportUriDen(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview, ArrayList outputFilenameList)
		{
			string outputPath = ConfigUtil.getAppConfig("outputPath");

			// Slots read or rewritten later: 5 nyusyukka_kbn_nm, 6 filename, 8 to 15 settings, 16
			// den_s_id, 47 dst_filename, 48 pid.
			ArrayList paramList = new ArrayList();
			paramList.Add(getReportParamValue(paramMap, "dt_from"));	// dt_from
			paramList.Add(getReportParamValue(paramMap, "dt_to"));	// dt_to
			paramList.Add(getReportParamValue(paramMap, "den_no"));	// den_no
			paramList.Add(getReportParamValue(paramMap, "tok_cd"));	// tok_cd
			paramList.Add(getReportParamValue(paramMap, "hin_nm"));	// hin_nm
			paramList.Add("");	// nyusyukka_kbn_nm
			paramList.Add("");	// filename
			paramList.Add(getReportParamValue(paramMap, "seikyu_s_id"));	// s_id
			paramList.Add("");	// onlyReservation
			paramList.Add("");	// reservationOnFlg
			paramList.Add(getReportParamValue(paramMap, "group_no"));	// group_no
			paramList.Add("");	// strReservationDate
			paramList.Add("");	// strByouinCode
			paramList.Add("");	// strHospitalDeliveryNoneData
			paramList.Add("");	// printDate
			paramList.Add("");	// filterCondition
			paramList.Add(getReportParamValue(paramMap, "den_s_id"));	// den_s_id
			paramList.Add(getReportParamValue(paramMap, "syukka_req_mng_id"));	// syukka_req_mng_id
			paramList.Add(getReportParamValue(paramMap, "eig_cd"));	// eig_cd
			paramList.Add(getReportParamValue(paramMap, "input_dt_from"));	// input_dt_from
			paramList.Add(getReportParamValue(paramMap, "input_dt_to"));	// input_dt_to
			paramList.Add(getReportParamValue(paramMap, "loc_no"));	// loc_no
			paramList.Add(getReportParamValue(paramMap, "nonyu_hoho"));	// nonyu_hoho
			paramList.Add(getReportParamValue(paramMap, "shime_dd"));	// shime_dd
			paramList.Add(getReportParamValue(paramMap, "syori_ymd_fr"));	// syori_ymd_fr
			paramList.Add(getReportParamValue(paramMap, "syori_ymd_to"));	// syori_ymd_to
			paramList.Add(getReportParamValue(paramMap, "prc_sts"));	// prc_sts
			paramList.Add(getReportParamValue(paramMap, "tok_cd_fr"));	// tok_cd_fr
			paramList.Add(getReportParamValue(paramMap, "tok_cd_to"));	// tok_cd_to
			paramList.Add(getReportParamValue(paramMap, "nonyu_no_fr"));	// nonyu_no_fr
			paramList.Add(getReportParamValue(paramMap, "nonyu_no_to"));	// nonyu_no_to
			paramList.Add(getReportParamValue(paramMap, "tan_cd_fr"));	// tan_cd_fr
			paramList.Add(getReportParamValue(paramMap, "tan_cd_to"));	// tan_cd_to
			paramList.Add(getReportParamValue(paramMap, "eigyo_tan_cd_fr"));	// eigyo_tan_cd_fr
			paramList.Add(getReportParamValue(paramMap, "eigyo_tan_cd_to"));	// eigyo_tan_cd_to
			paramList.Add(getReportParamValue(paramMap, "hin_cd_fr"));	// hin_cd_fr
			paramList.Add(getReportParamValue(paramMap, "hin_cd_to"));	// hin_cd_to
			paramList.Add(getReportParamValue(paramMap, "cat_cd_fr"));	// cat_cd_fr
			paramList.Add(getReportParamValue(paramMap, "cat_cd_to"));	// cat_cd_to
			paramList.Add(getReportParamValue(paramMap, "den_no_fr"));	// den_no_fr
			paramList.Add(getReportParamValue(paramMap, "den_no_to"));	// den_no_to
			paramList.Add(getReportParamValue(paramMap, "hin_nm2"));	// hin_nm2
			paramList.Add(getReportParamValue(paramMap, "genka_flg"));	// genka_flg
			paramList.Add(getReportParamValue(paramMap, "output_ymd"));	// outputDate
			paramList.Add(getReportParamValue(paramMap, "tok_cat_fr"));	// tok_cat_fr
			paramList.Add(getReportParamValue(paramMap, "tok_cat_to"));	// tok_cat_to
			paramList.Add(getReportParamValue(paramMap, "sort_sql"));	// sort_sql
			paramList.Add(getReportParamValue(paramMap, "dst_filename"));	// dst_filename
			paramList.Add("");	// pid
			paramList.Add(getReportParamValue(paramMap, "login_id"));	// loginId

			ArrayList koumokuCds = new ArrayList();
			string koumoku1 = CodeUtil.getValue(sMstKbn, sKind, "koumoku1");
			// "combo A,B" yields the codes "A" and "B"; Substring(6) drops the first six
			// characters, the length of "combo ".
			if (koumoku1.IndexOf("combo ") >= 0)
			{
				foreach (string koumokuCd in koumoku1.Substring(6).Split(','))
				{
					koumokuCds.Add(koumokuCd);
				}
			}
			else
			{
				koumokuCds.Add(sKind);
			}

			foreach (string koumokuCd in koumokuCds)
			{
				Hashtable htKoumoku = CodeUtil.getObject(sMstKbn, koumokuCd);
				// isPrev is reset from isPreview for each code, so a non-empty koumoku10 turns
				// preview off for that code only. The value "pdf" also routes each file name into
				// slot 47 and outputFilenameList.
				bool isPrev = isPreview;
				string koumoku10 = DbUtil.getDbString(htKoumoku["koumoku10"]);
				if (!string.IsNullOrEmpty(koumoku10))
				{
					isPrev = false;
				}
				bool isPdf = false;
				if ("pdf".Equals(koumoku10))
				{
					isPdf = true;
				}
				paramList[5] = DbUtil.getDbString(htKoumoku["han_name"]);
				// When koumoku8 is "mitsumori", slot 6 carries den_s_id instead of an output file
				// name, and no PDF name is recorded.
				bool warikan = "mitsumori".Equals(DbUtil.getDbString(htKoumoku["koumoku8"]));
				// Report codes are read from koumoku1 to koumoku4 in order. The first empty one
				// ends the sequence, so entries after a gap are never used.
				for (int i = 1; i < 5; i++)
				{
					string hanKbn = DbUtil.getDbString(htKoumoku["koumoku" + i.ToString()]);
					if (!string.IsNullOrEmpty(hanKbn))
					{
						if (warikan)
						{
							paramList[6] = getReportParamValue(paramMap, "den_s_id");
						}
						else
						{
							string strFilename = "";
							// A linked entry ("98", "rfnm-" + sMstKbn + "-" + code) with a
							// non-empty name supplies a prefix joined directly to sFilename.
							// Otherwise the han_name of entry ("92", hanKbn) is joined with "_".
							// Example: outputPath "out/", han_name "H" and sFilename "F" give
							// "out/H_F.xlsx"; a linked koumoku1 "L" gives "out/LF.xlsx". If
							// neither entry exists, the name is "" and nothing is recorded.
							string renkeiFilename = CodeUtil.getName("98", "rfnm-" + sMstKbn + "-" + koumokuCd);
							if (!string.IsNullOrEmpty(renkeiFilename))
							{
								string renkeiKoumoku1 = CodeUtil.getValue("98", "rfnm-" + sMstKbn + "-" + koumokuCd, "koumoku1");
								strFilename = outputPath + renkeiKoumoku1 + sFilename + ".xlsx";
							}
							else
							{
								Hashtable htHankbn = CodeUtil.getObject("92", hanKbn);
								if (htHankbn != null)
								{
									strFilename = outputPath + DbUtil.getDbString(htHankbn["han_name"]) + "_" + sFilename + ".xlsx";
								}
								else
								{
									strFilename = "";
								}
							}
							paramList[6] = strFilename;
							if (!string.IsNullOrEmpty(strFilename))
							{
								if (isPdf)
								{
									paramList[47] = strFilename;
									outputFilenameList.Add(strFilename);
								}
							}
						}
						// Slots 8, 9 and 11 to 15 receive koumoku6 to koumoku12 of the code
						// object, replacing the empty placeholders added above. Slot 48 gets the
						// code itself.
						paramList[8] = DbUtil.getDbString(htKoumoku["koumoku6"]);
						paramList[9] = DbUtil.getDbString(htKoumoku["koumoku7"]);
						paramList[11] = DbUtil.getDbString(htKoumoku["koumoku8"]);
						paramList[12] = DbUtil.getDbString(htKoumoku["koumoku9"]);
						paramList[13] = DbUtil.getDbString(htKoumoku["koumoku10"]);
						paramList[14] = DbUtil.getDbString(htKoumoku["koumoku11"]);
						paramList[15] = DbUtil.getDbString(htKoumoku["koumoku12"]);
						paramList[48] = koumokuCd;
						// The confirmation prompt is skipped and den_s_id from slot 16 serves as
						// the session id. A false result stops the remaining reports of this code
						// but not the other combo codes.
						if (!outputReport(hanKbn, isPrev, paramList, false, sMstKbn, koumokuCd, (string)paramList[16]))
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// For callers that do not need the list of produced PDF file names.
		/// </summary>
		public static bool reportSirDen(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview)
		{
			ArrayList outputFilenameList = new ArrayList();
			return reportSirDen(sMstKbn, sKind, paramMap, sFilename, isPreview, outputFilenameList);
		}

		/// <summary>
		/// Handles a single code and builds a 33-slot list. Returns false only when the object for
		/// (sMstKbn, sKind) is missing; otherwise it outputs up to four reports from koumoku1 to
		/// koumoku4 and returns true. Slots used later: 5 kind name, 6 filename, 7 processing
		/// value, 31 den_s_id, 32 dst_filename.
		/// </summary>
		public static bool reportSirDen(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview, ArrayList outputFilenameList)
		{
			string outputPath = ConfigUtil.getAppConfig("outputPath");
			string nyusyukkaKbn = CodeUtil.getName(sMstKbn, sKind);
			ArrayList paramList = new ArrayList();
			paramList.Add(getReportParamValue(paramMap, "dt_from"));	// dt_from
			paramList.Add(getReportParamValue(paramMap, "dt_to"));	// dt_to
			paramList.Add(getReportParamValue(paramMap, "den_no"));	// den_no
			paramList.Add(getReportParamValue(paramMap, "sir_cd"));	// sir_cd
			paramList.Add(getReportParamValue(paramMap, "hin_nm"));	// hin_nm
			paramList.Add(nyusyukkaKbn);	// nyusyukaKbn
			paramList.Add("");	// filename
			paramList.Add("");	// s_id
			paramList.Add(getReportParamValue(paramMap, "input_dt_from"));	// input_dt_from
			paramList.Add(getReportParamValue(paramMap, "input_dt_to"));	// input_dt_to
			paramList.Add("");	// printDate
			paramList.Add("");	// filterCondition
			paramList.Add("");	// strReservationDate
			paramList.Add("");	// strByouinCode
			paramList.Add("");	// strHospitalDeliveryNoneData
			paramList.Add("");	// PID
			paramList.Add(getReportParamValue(paramMap, "nonyu_dt_from"));	// nonyu_dt_from
			paramList.Add(getReportParamValue(paramMap, "nonyu_dt_to"));	// nonyu_dt_to
			paramList.Add(getReportParamValue(paramMap, "print_flg"));	// print_flg
			paramList.Add(getReportParamValue(paramMap, "sir_cd_fr"));	// sir_cd_fr
			paramList.Add(getReportParamValue(paramMap, "sir_cd_to"));	// sir_cd_to
			paramList.Add(getReportParamValue(paramMap, "tan_cd_fr"));	// tan_cd_fr
			paramList.Add(getReportParamValue(paramMap, "tan_cd_to"));	// tan_cd_to
			paramList.Add(getReportParamValue(paramMap, "hin_cd_fr"));	// hin_cd_fr
			paramList.Add(getReportParamValue(paramMap, "hin_cd_to"));	// hin_cd_to
			paramList.Add(getReportParamValue(paramMap, "cat_cd_fr"));	// cat_cd_fr
			paramList.Add(getReportParamValue(paramMap, "cat_cd_to"));	// cat_cd_to
			paramList.Add(getReportParamValue(paramMap, "den_no_fr"));	// den_no_fr
			paramList.Add(getReportParamValue(paramMap, "den_no_to"));	// den_no_to
			paramList.Add(getReportParamValue(paramMap, "sort_sql"));	// sort_sql
			paramList.Add(getReportParamValue(paramMap, "cond_cyokus"));	// cond_cyokus
			paramList.Add(getReportParamValue(paramMap, "den_s_id"));	// den_s_id
			paramList.Add(getReportParamValue(paramMap, "dst_filename"));	// dst_filename

			string strKoumoku = string.Empty;

			Hashtable obj = CodeUtil.getObject(sMstKbn, sKind);
			if (obj == null)
			{
				return false;
			}

			// A non-empty koumoku10 turns preview off for every report of this call.
			if (!string.IsNullOrEmpty(DbUtil.getDbString(obj["koumoku10"])))
			{
				isPreview = false;
			}

			// koumoku6 is the default for slot 7, and koumoku7 to koumoku12 fill slots 10 to 15
			// for every entry.
			string shori = DbUtil.getDbString(obj["koumoku6"]);
			paramList[7] = shori;
			paramList[10] = DbUtil.getDbString(obj["koumoku7"]);
			paramList[11] = DbUtil.getDbString(obj["koumoku8"]);
			paramList[12] = DbUtil.getDbString(obj["koumoku9"]);
			paramList[13] = DbUtil.getDbString(obj["koumoku10"]);
			paramList[14] = DbUtil.getDbString(obj["koumoku11"]);
			paramList[15] = DbUtil.getDbString(obj["koumoku12"]);
			bool isPdf = false;
			if ("pdf".Equals(DbUtil.getDbString(obj["koumoku10"])))
			{
				isPdf = true;
			}

			for (int i = 1; i < 5; i++)
			{
				strKoumoku = DbUtil.getDbString(obj["koumoku" + i.ToString()]);
				if (!string.IsNullOrEmpty(strKoumoku))
				{
					string kind = nyusyukkaKbn;
					string shoriWk = shori;
					// An entry may carry overrides in the form "report:kind:processing". Example:
					// "R:K:S" prints R with slot 5 set to K and slot 7 set to S. "R:K" keeps
					// koumoku6 in slot 7, and a plain "R" keeps both defaults. The defaults are
					// reapplied for each entry, so one entry's overrides do not reach the next.
					string[] parentArray = strKoumoku.Split(':');
					if (parentArray.Length > 1)
					{
						strKoumoku = parentArray[0];
						kind = parentArray[1];
						if (parentArray.Length > 2)
						{
							shoriWk = parentArray[2];
						}
					}

					paramList[5] = kind;
					paramList[7] = shoriWk;

					string strFilename = "";
					// The linked-name key always uses sKind, while the fallback looks up the bare
					// report code in entry 92.
					string renkeiFilename = CodeUtil.getName("98", "rfnm-" + sMstKbn + "-" + sKind);
					if (!string.IsNullOrEmpty(renkeiFilename))
					{
						string koumoku1 = CodeUtil.getValue("98", "rfnm-" + sMstKbn + "-" + sKind, "koumoku1");
						strFilename = outputPath + koumoku1 + sFilename + ".xlsx";
					}
					else
					{
						Hashtable htHankbn = CodeUtil.getObject("92", strKoumoku);
						if (htHankbn != null)
						{
							strFilename = outputPath + DbUtil.getDbString(htHankbn["han_name"]) + "_" + sFilename + ".xlsx";
						}
						else
						{
							strFilename = "";
						}
					}

					paramList[6] = strFilename;
					if (!string.IsNullOrEmpty(strFilename))
					{
						if (isPdf)
						{
							paramList[32] = strFilename;
							outputFilenameList.Add(strFilename);
						}
					}

					// den_s_id in slot 31 is the session id. A false result skips the remaining
					// entries.
					if (!outputReport(strKoumoku, isPreview, paramList, false, sMstKbn, sKind, (string)paramList[31]))
					{
						break;
					}
				}
				else
				{
					break;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Builds a 47-slot list from paramMap and from koumoku6 to koumoku12 of the code object.
		/// It then outputs only the reports named in koumoku1 and koumoku2, stopping at the first
		/// empty name or false result. s_id in slot 31 is the session id. Always returns true.
		/// </summary>
		public static bool reportKanriNormal(string sMstKbn, string sKind, Hashtable paramMap, bool isPreview)
		{
			string nyusyukkaKbn = CodeUtil.getName(sMstKbn, sKind);
			Hashtable htKoumoku = CodeUtil.getObject(sMstKbn, sKind);
			ArrayList paramList = new ArrayList();
			paramList.Add(nyusyukkaKbn);	// nyusyukka_kbn_nm
			paramList.Add(getReportParamValue(paramMap, "bum_cd"));	// bum_cd
			paramList.Add(getReportParamValue(paramMap, "bum_nm"));	// bum_nm
			paramList.Add(getReportParamValue(paramMap, "tok_cat_cd"));	// tok_cat_cd
			paramList.Add(getReportParamValue(paramMap, "tok_cat_nm"));	// tok_cat_nm
			paramList.Add(getReportParamValue(paramMap, "sir_cat_cd"));	// sir_cat_cd
			paramList.Add(getReportParamValue(paramMap, "sir_cat_nm"));	// sir_cat_nm
			paramList.Add(getReportParamValue(paramMap, "dcat_cd_fr"));	// dcat_cd_fr
			paramList.Add(getReportParamValue(paramMap, "dcat_cd_to"));	// dcat_cd_to
			paramList.Add(getReportParamValue(paramMap, "dcat_nm_fr"));	// dcat_nm_fr
			paramList.Add(getReportParamValue(paramMap, "dcat_nm_to"));	// dcat_nm_to
			paramList.Add(getReportParamValue(paramMap, "cat_cd_fr"));	// cat_cd_fr
			paramList.Add(getReportParamValue(paramMap, "cat_cd_to"));	// cat_cd_to
			paramList.Add(getReportParamValue(paramMap, "cat_nm_fr"));	// cat_nm_fr
			paramList.Add(getReportParamValue(paramMap, "cat_nm_to"));	// cat_nm_to
			paramList.Add(getReportParamValue(paramMap, "syori_ymd_fr"));	// syori_ymd_fr
			paramList.Add(getReportParamValue(paramMap, "syori_ymd_to"));	// syori_ymd_to
			paramList.Add(getReportParamValue(paramMap, "taisyo_y"));	// taisyo_y
			paramList.Add(getReportParamValue(paramMap, "taisyo_m"));	// taisyo_m
			paramList.Add(getReportParamValue(paramMap, "tok_cd_fr"));	// tok_cd_fr
			paramList.Add(getReportParamValue(paramMap, "tok_cd_to"));	// tok_cd_to
			paramList.Add(getReportParamValue(paramMap, "sir_cd_fr"));	// sir_cd_fr
			paramList.Add(getReportParamValue(paramMap, "sir_cd_to"));	// sir_cd_to
			paramList.Add(getReportParamValue(paramMap, "tan_cd_fr"));	// tan_cd_fr
			paramList.Add(getReportParamValue(paramMap, "tan_cd_to"));	// tan_cd_to
			paramList.Add(getReportParamValue(paramMap, "tan_nm_fr"));	// tan_nm_fr
			paramList.Add(getReportParamValue(paramMap, "tan_nm_to"));	// tan_nm_to
			paramList.Add(getReportParamValue(paramMap, "hin_cd_fr"));	// hin_cd_fr
			paramList.Add(getReportParamValue(paramMap, "hin_cd_to"));	// hin_cd_to
			paramList.Add(getReportParamValue(paramMap, "put_on"));	// put_on
			paramList.Add(getReportParamValue(paramMap, "shime_dd"));	// shime_dd
			paramList.Add(getReportParamValue(paramMap, "s_id"));	// s_id
			paramList.Add(getReportParamValue(paramMap, "eig_cd_fr"));	// eig_cd_fr
			paramList.Add(getReportParamValue(paramMap, "eig_cd_to"));	// eig_cd_to
			paramList.Add(getReportParamValue(paramMap, "output_ymd"));  // output_ymd
			// sort_mode and sort_sql come from the code object rather than from paramMap.
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku6"]));  // sort_mode
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku7"]));  // sort_sql
			paramList.Add(getReportParamValue(paramMap, "brand_cd_fr"));  // brand_cd_fr
			paramList.Add(getReportParamValue(paramMap, "brand_cd_to"));  // brand_cd_to
			paramList.Add(getReportParamValue(paramMap, "color_cd_fr"));  // color_cd_fr
			paramList.Add(getReportParamValue(paramMap, "color_cd_to"));  // color_cd_to
			paramList.Add(getReportParamValue(paramMap, "eig_cd"));  // eigyo_cd
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku8"]));  // warikan
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku9"]));  // genka_flg
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku10"]));  // dst_filename
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku11"]));  // dst_filename_prn
			paramList.Add(DbUtil.getDbString(htKoumoku["koumoku12"]));  // csv

			// A non-empty koumoku10 turns preview off for both reports.
			if (!string.IsNullOrEmpty(DbUtil.getDbString(htKoumoku["koumoku10"])))
			{
				isPreview = false;
			}

			for (int i = 1; i < 3; i++)
			{
				string strKoumoku = DbUtil.getDbString(htKoumoku["koumoku" + i.ToString()]);
				if (!string.IsNullOrEmpty(strKoumoku))
				{
					if (!outputReport(strKoumoku, isPreview, paramList, false, sMstKbn, sKind, (string)paramList[31]))
					{
						break;
					}
				}
				else
				{
					break;
				}
			}

			return true;
		}

		/// <summary>
		/// Shows failure messages and discards the success flag.
		/// </summary>
		public static bool reportSeikyu(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview)
		{
			ArrayList outputFilenameList = new ArrayList();
			bool successFlg = false;
			return reportSeikyu(sMstKbn, sKind, paramMap, sFilename, isPreview, outputFilenameList, true, ref successFlg);
		}

		/// <summary>
		/// Expands a "combo " list as reportUriDen does, then reads each code's link kind at ("98",
		/// "rlnk-" + sMstKbn + "-" + code). Kind "uriden" reruns reportUriDen with the invoice s_id
		/// as both den_s_id and seikyu_s_id. Any other kind builds a fresh list per report entry.
		/// Here a false result ends the whole call with false. successFlg is passed through, so it
		/// ends up holding the result of the last OpenXML report run.
		/// </summary>
		public static bool reportSeikyu(string sMstKbn, string sKind, Hashtable paramMap, string sFilename, bool isPreview, ArrayList outputFilenameList, bool isMessage, ref bool successFlg)
		{
			ArrayList koumokuCds = new ArrayList();
			string koumoku1 = CodeUtil.getValue(sMstKbn, sKind, "koumoku1");
			if (koumoku1.IndexOf("combo ") >= 0)
			{
				foreach (string koumokuCd in koumoku1.Substring(6).Split(','))
				{
					koumokuCds.Add(koumokuCd);
				}
			}
			else
			{
				koumokuCds.Add(sKind);
			}

			foreach (string koumokuCd in koumokuCds)
			{
				string reportKind = CodeUtil.getValue("98", "rlnk-" + sMstKbn + "-" + koumokuCd, "koumoku1");
				if ("uriden".Equals(reportKind))
				{
                    Hashtable paramHt = new Hashtable();
                    paramHt.Add("den_s_id", getReportParamValue(paramMap, "s_id"));
                    paramHt.Add("seikyu_s_id", getReportParamValue(paramMap, "s_id"));
                    if (!reportUriDen(sMstKbn, koumokuCd, paramHt, sFilename, isPreview, outputFilenameList))
                    {
                        return false;
                    }
				}
				else
				{
					string outputPath = ConfigUtil.getAppConfig("outputPath");

					Hashtable htKoumoku = CodeUtil.getObject(sMstKbn, koumokuCd);
					// Same preview and PDF rules as in reportUriDen: a non-empty koumoku10
					// disables preview, and "pdf" records the file names.
					bool isPrev = isPreview;
					string koumoku10 = DbUtil.getDbString(htKoumoku["koumoku10"]);
					if (!string.IsNullOrEmpty(koumoku10))
					{
						isPrev = false;
					}
					bool isPdf = false;
					if ("pdf".Equals(koumoku10))
					{
						isPdf = true;
					}
					for (int i = 1; i < 5; i++)
					{
                        // A new list for each entry, so unlike reportUriDen nothing carries over
                        // between reports.
                        ArrayList paramList = new ArrayList();
						string hanKbn = DbUtil.getDbString(htKoumoku["koumoku" + i.ToString()]);
						// han_name is read with ToString, so the code object must contain it.
						string hanKbn_name = htKoumoku["han_name"].ToString();

						// In the "R:N" form, the list starts with five empty slots, N in slot 5
						// and outputPath + N + "_" + sFilename + ".xlsx" in slot 6. This shifts
						// the common fields by seven. Parts after a second colon are ignored.
						string[] parentArray = hanKbn.Split(':');
						if (parentArray.Length > 1)
						{
							hanKbn = parentArray[0];
							hanKbn_name = DbUtil.getDbString(parentArray[1]);

							paramList.Add("");
							paramList.Add("");
							paramList.Add("");
							paramList.Add("");
							paramList.Add("");
							paramList.Add(hanKbn_name);  // output_kind_name
							paramList.Add(outputPath + hanKbn_name + "_" + sFilename + ".xlsx");  // output_file
						}

						paramList.Add(getReportParamValue(paramMap, "s_id"));	// s_id
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku6"]));   // report_name
						paramList.Add(hanKbn_name);  // hanbai_kbn_nm
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku7"]));	// title
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku8"]));  // koumoku1
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku9"]));  // koumoku2
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku10"]));  // outputFileType
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku11"]));  // outputFiletypeName;
						paramList.Add(DbUtil.getDbString(htKoumoku["koumoku12"]));  // csv
						paramList.Add(getReportParamValue(paramMap, "sort_mode"));	// sort_mode
						paramList.Add(getReportParamValue(paramMap, "dst_filename"));  // dst_filename

						// The first empty entry among koumoku1 to koumoku4 ends the loop for this
						// code.
						if (!string.IsNullOrEmpty(hanKbn))
						{
							string strFilename = "";
							// The file name is chosen the same way as in reportUriDen: a linked
							// prefix first, then han_name from entry 92.
							string renkeiFilename = CodeUtil.getName("98", "rfnm-" + sMstKbn + "-" + koumokuCd);
							if (!string.IsNullOrEmpty(renkeiFilename))
							{
								string renkeiKoumoku1 = CodeUtil.getValue("98", "rfnm-" + sMstKbn + "-" + koumokuCd, "koumoku1");
								strFilename = outputPath + renkeiKoumoku1 + sFilename + ".xlsx";
							}
							else
							{
								Hashtable htHankbn = CodeUtil.getObject("92", hanKbn);
								if (htHankbn != null)
								{
									strFilename = outputPath + DbUtil.getDbString(htHankbn["han_name"]) + "_" + sFilename + ".xlsx";
								}
								else
								{
									strFilename = "";
								}
							}

							if (!string.IsNullOrEmpty(strFilename))
                            {
								if (isPdf)
								{
									// dst_filename is the last slot: index 10 in the plain form,
									// 17 in the "report:name" form.
									paramList[paramList.Count - 1] = strFilename;
									outputFilenameList.Add(strFilename);
								}
                            }
							// The invoice s_id serves as the session id in both forms.
							if (!outputReport(hanKbn, isPrev, paramList, false, sMstKbn, koumokuCd, getReportParamValue(paramMap, "s_id"), isMessage, ref successFlg))
							{
								return false;
							}
						}
						else
						{
							break;
						}
					}
				}
			}
			return true;
		}
	}
}
