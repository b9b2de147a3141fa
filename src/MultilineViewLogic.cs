/*
 * Fills MultilineViewForm at load: FieldTitle becomes the window title and MultilineTextValue goes
 * into the field biko1.
 */
namespace torrelio
{
    public class MultilineViewLogic : BaseSimpleLogic
    {
        private MultilineViewForm myForm;

        public MultilineViewLogic(MultilineViewForm _thisForm)
            : base(_thisForm)
        {
            myForm = _thisForm;
        }

        // 初期処理
        public void init()
        {
            // タイトル
            this.setTitle(myForm.FieldTitle);
            // The field is addressed by control name, so this string must match the form's biko1.
            this.setFieldString("biko1", myForm.MultilineTextValue);
        }
    }
}
