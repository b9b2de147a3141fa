/*
 * Shows message boxes whose text, buttons and icon come from a fixed table keyed by message ID,
 * with the ID itself as the caption. The one-argument overload forwards with an empty argument
 * list. The table text is filled in with string.Format, and MessageBox.Show's result reports the
 * button that was pressed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// メッセージ表示: メッセージID から文言・ボタン・アイコンを引いて MessageBox を出す
    /// </summary>
    public class MessageUtil {
        /// <summary>
        /// メッセージ表 (ID, 文言 ({0} は引数), ボタン, アイコン)
        /// </summary>
        private static readonly object[][] messages = new object[][] {
            // 基本ロジックの保存・破棄の確認 (BaseEntryLogic)
            new object[] { "HMSVCOMN_01", "登録します。よろしいですか？", MessageBoxButtons.OKCancel, MessageBoxIcon.Question },
            new object[] { "HMSVCOMN_02", "登録しました。", MessageBoxButtons.OK, MessageBoxIcon.Information },
            new object[] { "HMSVCOMN_03", "変更内容が失われます。よろしいですか？", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning },
            new object[] { "HMSVCOMN_05", "該当するデータがありません。", MessageBoxButtons.OK, MessageBoxIcon.Information },
            new object[] { "HMSVCOMN_11", "出力します。よろしいですか？", MessageBoxButtons.OKCancel, MessageBoxIcon.Question },
            new object[] { "HMSVCOMN_12", "出力しました。", MessageBoxButtons.OK, MessageBoxIcon.Information },
            new object[] { "HMSVCOMN_13", "削除します。よろしいですか？", MessageBoxButtons.OKCancel, MessageBoxIcon.Question },
            new object[] { "HMSVCOMN_14", "削除しました。", MessageBoxButtons.OK, MessageBoxIcon.Information },
            new object[] { "HMSVCOMN_18", "既に登録されています。", MessageBoxButtons.OK, MessageBoxIcon.Warning },
            new object[] { "HMSVCOMN_19", "他のユーザーによって変更されています。データを読み直しますか？", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning },
            new object[] { "HMSVCOMN_25", "{0}の名称がありません。正しいコードを入力してください。", MessageBoxButtons.OK, MessageBoxIcon.Warning },
        };

        public static DialogResult showMessage(string messageId) {
            // With no arguments, a message containing {0}, such as HMSVCOMN_25, makes
            // string.Format throw a FormatException.
            return showMessage(messageId, new string[0]);
        }

        /// <summary>
        /// メッセージを表示し、押されたボタンを返す (表にない ID はその ID を OK だけで出す)
        /// </summary>
        public static DialogResult showMessage(string messageId, string[] args) {
            string text = messageId;
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.None;
            // Linear search in which the first entry with an equal ID wins. Positions 2 and 3 of
            // an entry are cast to MessageBoxButtons and MessageBoxIcon.
            foreach (object[] m in messages) {
                if (m[0].Equals(messageId)) {
                    // Null args count as none. For example, HMSVCOMN_25 with { "Customer" } shows
                    // "Customerの名称がありません。正しいコードを入力してください。".
                    text = string.Format((string)m[1], args ?? new string[0]);
                    buttons = (MessageBoxButtons)m[2];
                    icon = (MessageBoxIcon)m[3];
                    break;
                }
            }
            // An unknown ID keeps the defaults above, so the box shows the ID as both text and
            // caption, with only an OK button and no icon.
            return MessageBox.Show(text, messageId, buttons, icon);
        }
    }
}
