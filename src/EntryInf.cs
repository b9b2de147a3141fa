using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class EntryInf { public enum MODE { NONE, NEW, INSERT=NEW, REF, UPD, UPDATE=UPD } public enum REFMODE { HOME, NEW, UPD, UPDATE=UPD, MODE_UPD=UPD, DEL, DELETE=DEL, SEEK, VIEW=SEEK } }
}
