/*
 * Prepares a mail draft for MailSendForm and hands the edited result back to it. init fills the
 * screen fields with the form's target, with a title from code table BR for the form's MailKind,
 * and with that code's name used as a body template. doRun copies the edited title and body back
 * to the form, sets EntryFlg and then calls end().
 */
using System;

namespace torrelio
{
    // メール送信ロジック
    public class MailSendLogic : BaseSimpleLogic
    {
        private MailSendForm myForm;

        // コンストラクタ
        public MailSendLogic(MailSendForm _thisForm) : base(_thisForm)
        {
            myForm = _thisForm;
        }

        // 初期処理
        public void init()
        {
            string mailKind = myForm.MailKind;

            setFieldString("mail_target", myForm.MailTarget);
            setFieldString("mail_title", CodeUtil.getValue("BR", mailKind, "koumoku1"));

            string template = CodeUtil.getName("BR", mailKind);

            if (myForm.ContentMap != null)
            {
                foreach (System.Collections.DictionaryEntry de in myForm.ContentMap)
                {
                    // Each ContentMap entry fills every occurrence of its %key% placeholder, e.g.
                    // key NAME replaces %NAME% with the entry's value.
                    template = template.Replace("%" + de.Key.ToString() + "%", de.Value.ToString());
                }
            }

            setFieldString("mail_content", template);
        }

        // 実行
        public void doRun()
        {
            myForm.MailTitle = getFieldString("mail_title");
            myForm.MailContent = getFieldString("mail_content");
            myForm.EntryFlg = true;

            // 後処理
            end();
        }
    }
}
