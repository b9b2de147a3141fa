/*
 * Holds three helpers. SearchMainteLogic keeps its own refMode for a search form; each modeList
 * call sets the mode, runs the subclass hook, then paints the mode_disp label and window color.
 * ListMainteLogic paints the same label from the entry form's refMode and adds a reference view
 * for SEEK. ProcessUtil starts child processes through hmsboot.exe in the assembly's folder,
 * tracks them, and ends all of them on closeProcess or Dispose.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

namespace torrelio
{
    #region 検索系

    /// <summary>
    /// 検索メンテロジック
    /// </summary>
    public abstract class SearchMainteLogic : BaseSearchLogic
    {
        /// <summary>
        /// メンテ新規の時のビュー処理
        /// </summary>
        protected abstract void beginModeNew();
        /// <summary>
        /// メンテ修正の時のビュー処理
        /// </summary>
        protected abstract void beginModeUpd();
        /// <summary>
        /// メンテ削除の時のビュー処理
        /// </summary>
        protected abstract void beginModeDel();
        /// <summary>
        /// メンテ参照の時のビュー処理
        /// </summary>
        protected abstract void beginModeCopy();

        /// <summary>
        /// メンテ画面
        /// </summary>
        protected BaseSearchForm mainteForm = null;

        /// <summary>
        /// メンテモードで開かれたか
        /// </summary>
        protected EntryInf.REFMODE refMode = EntryInf.REFMODE.HOME;

        public SearchMainteLogic(BaseSearchForm _thisForm)
            : base(_thisForm)
        {
            mainteForm = _thisForm;
        }

        /// <summary>
        /// Requires a BaseTextBox named mode_disp on the form; wCol becomes the window background
        /// through setBackColor.
        /// </summary>
        private void setModeView(String sMode, Color fCol, Color bCol, Color wCol)
        {
            BaseTextBox oBase = (BaseTextBox)mainteForm.getControl("mode_disp");
            oBase.ForeColor = fCol;
            oBase.BackColor = bCol;
            oBase.Value = sMode;
            setBackColor(wCol);
        }

        /// <summary>
        /// refMode starts at HOME, so none of these checks return true until a modeList call sets a
        /// mode.
        /// </summary>
        public bool isNewMode()
        {
            return refMode == EntryInf.REFMODE.NEW;
        }
        public bool isUpdMode()
        {
            return refMode == EntryInf.REFMODE.UPD;
        }
        public bool isDelMode()
        {
            return refMode == EntryInf.REFMODE.DEL;
        }
        /// <summary>
        /// 選択モーダルの参照モードの判定処理
        /// </summary>
        /// <returns></returns>
        public bool isCopyMode()
        {
            // Copy mode is stored as SEEK, which only modeListCopy sets in this class.
            return refMode == EntryInf.REFMODE.SEEK;
        }

        public void modeListNew()
        {
            // The mode is set before the hook so that beginModeNew can already query isNewMode.
            // The view is painted after the hook returns.
            refMode = EntryInf.REFMODE.NEW;
            beginModeNew();
            setModeView("新規", Color.White, Color.Blue, SystemColors.Window);
        }

        public void modeListUpd()
        {
            refMode = EntryInf.REFMODE.UPD;
            beginModeUpd();
            setModeView("修正", Color.White, Color.Green, SystemColors.Window);
        }

        public void modeListDel()
        {
            refMode = EntryInf.REFMODE.DEL;
            beginModeDel();
            // Delete is the only mode that also paints the window red.
            setModeView("削除", Color.White, Color.Red, Color.Red);
        }

        /// <summary>
        /// 一覧選択前参照モード
        /// </summary>
        public void modeListCopy()
        {
            refMode = EntryInf.REFMODE.SEEK;
            beginModeCopy();
            // Reference mode uses a yellow label here, while the entry-side SEEK view uses purple.
            setModeView("参照", Color.White, Color.Yellow, SystemColors.Window);
        }
    }
    #endregion

    #region 入力系

    /// <summary>
    /// メンテロジック
    /// </summary>
    public abstract class ListMainteLogic : BaseEntryLogic
    {

        /// <summary>
        /// メンテ画面
        /// </summary>
        protected BaseEntryForm mainteForm = null;

        public ListMainteLogic(BaseEntryForm _thisForm)
            : base(_thisForm)
        {
            mainteForm = _thisForm;
        }

        private void setModeView(String sMode, Color fCol, Color bCol, Color wCol)
        {
            BaseTextBox oBase = (BaseTextBox)mainteForm.getControl("mode_disp");
            oBase.ForeColor = fCol;
            oBase.BackColor = bCol;
            oBase.Value = sMode;
            setBackColor(wCol);
        }

        protected override void beginEntryNone()
        {
            // Reads the mode from the form rather than keeping its own. Modes other than these
            // four leave the view unchanged.
            switch (mainteForm.refMode)
            {
                case EntryInf.REFMODE.NEW:
                    setModeView("新規", Color.White, Color.Blue, SystemColors.Window);
                    break;
                case EntryInf.REFMODE.UPD:
                    setModeView("修正", Color.White, Color.Green, SystemColors.Window);
                    break;
                case EntryInf.REFMODE.DEL:
                    setModeView("削除", Color.White, Color.Red, Color.Red);
                    break;
                case EntryInf.REFMODE.SEEK:
                    setModeView("参照", Color.White, Color.Purple, SystemColors.Window);
                    break;
            }
        }
    }

    #endregion

    #region プロセス管理

    /// <summary>
    /// 子プロセス管理クラス
    /// </summary>
    public class ProcessUtil
    {

        /// <summary>
        /// プロセス管理配列
        /// </summary>
        ArrayList processList = new ArrayList();

        public ProcessUtil()
        {
        }

        /// <summary>
        /// DISPOSE時
        /// </summary>
        public void Dispose()
        {
            // Ends every child that execProcess started and that is still tracked.
            closeProcess();
        }

        /// <summary>
        /// 子プロセス起動
        /// </summary>
        /// <param name="pid"></param>
        public void execProcess(String pid, String args)
        {
            ProcessStartInfo processInfo;
            Process process;

            // hmsboot.exe is looked for in the directory of the running assembly.
            String execPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            processInfo = new ProcessStartInfo();
            processInfo.FileName = execPath + "\\hmsboot.exe";
            // The arguments are the login id, then pid, then args, separated by spaces. For
            // example, login "u1", pid "P10" and args "-x" give "u1 P10 -x".
            processInfo.Arguments = SessionUtil.getGlobal("login_id") + " " + pid;
            if (!String.IsNullOrEmpty(args))
            {
                processInfo.Arguments += " " + args;
            }

            // 外部プロセス実行
            process = Process.Start(processInfo);

            // Only processes that started are tracked. A start failure goes on to the caller.
            if (process != null)
            {
                // プロセスリストに追加
                processList.Add(process);
            }
        }

        /// <summary>
        /// 子プロセスの終了
        /// </summary>
        public bool closeProcess()
        {
            if (processList.Count > 0)
            {
                // Processes that have exited are skipped through HasExited; every process is
                // disposed and the list is emptied afterwards.
                foreach (Process p in processList)
                {
                    // Any exception from checking, closing or killing is ignored. The loop goes on
                    // to the next process, and Dispose still runs for this one.
                    try
                    {
                        if (!p.HasExited)
                        {
                            // 終了要求
                            p.CloseMainWindow();
                            // After the close request, waits at most 1000 ms for the process to
                            // exit.
                            p.WaitForExit(1000);

                            if (!p.HasExited)
                            {
                                // 1000ミリ秒まっても終了しない場合は強制終了
                                p.Kill();
                            }
                        }
                    }
                    catch
                    {
                    }
                    p.Dispose();
                }
                processList.Clear();
            }
            // Always returns true, whether or not any process was tracked.
            return true;
        }
    }
    #endregion

}
