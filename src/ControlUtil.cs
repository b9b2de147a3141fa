namespace torrelio
{
    public class ControlUtil {
        /// <summary>
        /// The type of BaseTextBox.TextKind.
        /// </summary>
        public enum TextKinds { None, Normal, All, Code, F, Numeric }
    }
}
