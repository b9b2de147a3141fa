/*
 * Prints report pages through a PrintDocument, one page per record or, in iterate mode, one per
 * group of records sharing a break value. run reads the layout from the print config for pid into
 * the fonts, columns, shapes and vector fields, then calls Print, which raises pd_PrintPage once
 * per page. That handler reads the record at pageCnt, draws it, advances pageCnt and sets
 * HasMorePages. In SVG mode each page first copies the template SVG to a temp file, expands
 * sub-area templates for the group and writes record values into elements by id; 'imagev' shapes
 * then draw that file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace torrelio
{
    // 帳票直接印刷
    public class ReportDirect
    {
        private String pid;
        private ArrayList results;
        private String printerName;

        /// <summary>
        /// Index into results of the record the next pd_PrintPage call starts from; run resets it
        /// to 0, and each page advances it by one record or by one break group.
        /// </summary>
        private int pageCnt = 0;

        /// <summary>
        /// pd_PrintPage picks the origin in this priority: printer margin bounds, then
        /// offsetX/offsetY, then the physical-offset correction (hoseiFlg, only with gUnit "mm"),
        /// else 0,0.
        /// </summary>
        private bool marginFlg = false;
        private bool hoseiFlg = false;
        private bool offsetFlg = false;
        private int offsetX = 0;
        private int offsetY = 0;
        private String gUnit = "";

        private Boolean svgMode = false;
        private String vectorOrgFileName = "";
        private String vectorTempDir = "";
        /// <summary>
        /// Per-page SVG copy that updateTempVector edits and drawImageVector draws when a shape
        /// gives no image id.
        /// </summary>
        private String vectorTempFileName = "";
        /// <summary>
        /// All ids from _columns are written into the SVG, but only those with their own position
        /// entry go into columns for DrawString.
        /// </summary>
        private String[] colIds = null;
        private AbstractVectorLogic vectorLogic = null;
        private String[] imageIds = null;
        private String[] displayIds = null;

        private Boolean iterateMode = false;   // 明細繰返モード（改頁時、同じ帳票定義でSVG読込み→書出し、次レコードの印字）
        private String breakId = "";
        private String[] subAreaIds = null;    // 繰返変更エリアID一覧（書式ファイルにて指定したID一覧）
        private String[] subColIds = null;     // 明細繰返項目ID一覧（書式ファイルにて指定したID一覧）
        /// <summary>
        /// Keys have the form '&lt;areaId&gt;.y'; each item holds the first row's y in y and the
        /// per-row step in y2.
        /// </summary>
        private Hashtable subPostion = null;   // 繰返変更エリアID別：印字位置情報一覧

        private SortedList config;
        private Hashtable columns;
        private Hashtable fonts;
        private Hashtable shapes;

        private double vectorDensityXY = 300;  // ベクター画像解像度（縦横共通）

        // 印刷の実行
        public Boolean run(String _pid, ArrayList _results, String _printerName)
        {
            // ケースの場合
            string pid2 = CodeUtil.getValue("97", _pid, "koumoku8");
            // When code 97's koumoku8 is non-empty it replaces the requested id, so every config,
            // option and template lookup below uses the replacement.
            pid = !string.IsNullOrEmpty(pid2) ? pid2 : _pid;

            results = _results;
            printerName = _printerName;
            pageCnt = 0;
            // 該当データなしでは印刷しない（1ページ目が空リストを読むため）
            if (results.Count < 1)
            {
                // A false return means nothing was sent to the printer.
                return false;
            }

            // 印刷ドキュメント初期化
            PrintDocument pd = new PrintDocument();
            // Print() below raises this handler once per page until HasMorePages is false, so
            // every layout field must be set before that call.
            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pd_PrintPage);
            if (!string.IsNullOrEmpty(printerName))
            {
                pd.PrinterSettings.PrinterName = printerName;
            }

            // 設定情報取得
            config = ConfigUtil.getPrintConfig(pid);
            Hashtable opts = new Hashtable();
            {
                // koumoku6 holds '|'-separated key=value pairs, e.g. 'f1=name,12' makes font f1
                // use that spec instead of font.f1; a pair without '=' throws at wk[1] and a
                // repeated key makes Hashtable.Add throw.
                String commandLine = CodeUtil.getValue("97", pid, "koumoku6");
                if (!string.IsNullOrEmpty(commandLine))
                {
                    string[] ary = commandLine.Split("|".ToCharArray());
                    foreach (String opt in ary)
                    {
                        String[] wk = opt.Split("=".ToCharArray());
                        opts.Add(wk[0], wk[1]);
                    }
                }
            }

            // フォント初期化
            fonts = new Hashtable();
            String[] fontIds = ((String)config["_fonts"]).Split(",".ToCharArray());
            foreach (String fontId in fontIds)
            {
                String fontOpt = (String)config["font." + fontId];
                if (opts.ContainsKey(fontId))
                {
                    fontOpt = (String)opts[fontId];
                }

                // A font spec is 'family,size', so 'family,10.5' gives a 10.5-point font; the size
                // is parsed with the current culture.
                String[] ary = fontOpt.Split(",".ToCharArray());
                fonts.Add(fontId, new Font(ary[0], float.Parse(ary[1])));
            }

            // 設定情報取得
            marginFlg = "true".Equals((String)config["_margin"]);

            if (config.ContainsKey("_landscape"))  // 指定しない（nkなど）場合あり
            {
                pd.DefaultPageSettings.Landscape = "true".Equals((String)config["_landscape"]);
            }

            if (config.ContainsKey("_gunit"))  // 指定しない（nkなど）場合あり
            {
                gUnit = (String)config["_gunit"];
            }

            if (config.ContainsKey("_hosei"))  // 指定しない（nk etc）場合あり
            {
                hoseiFlg = "true".Equals((String)config["_hosei"]);
            }

            {
                // koumoku5 as 'x,y', e.g. '5,-3', sets offsetX 5 and offsetY -3; an empty value
                // leaves offsetFlg false.
                String commandLine = CodeUtil.getValue("97", pid, "koumoku5");
                offsetFlg = !string.IsNullOrEmpty(commandLine);
                if (offsetFlg)
                {
                    String[] ary = commandLine.Split(",".ToCharArray());
                    offsetX = int.Parse(ary[0]);
                    offsetY = int.Parse(ary[1]);
                }
            }

            // 印刷処理
            columns = new Hashtable();
            // Each column entry is 'x,y,fontId'; fontId must be one of the ids loaded into fonts,
            // since pd_PrintPage looks the font up there.
            colIds = ((String)config["_columns"]).Split(",".ToCharArray());
            foreach (String id in colIds)
            {
                if (config.ContainsKey(id))  // 印刷位置を持たないデータベース項目あり
                {
                    String[] ary = ((String)config[id]).Split(",".ToCharArray());
                    ReportDirectItem item = new ReportDirectItem();
                    item.x = int.Parse(ary[0]);
                    item.y = int.Parse(ary[1]);
                    item.fontId = ary[2];
                    columns.Add(id, item);
                }
            }

            shapes = new Hashtable();
            if (config.ContainsKey("_shapes"))  // 指定しない場合あり
            {
                // Each shape entry is 'kind,x,y,x2,y2[,imageId]'; for 'line' x2,y2 are the end
                // point, for 'rect', 'image' and 'imagev' they are width and height.
                String[] shapeIds = ((String)config["_shapes"]).Split(",".ToCharArray());
                foreach (String shapeId in shapeIds)
                {
                    String[] ary = ((String)config[shapeId]).Split(",".ToCharArray());
                    ReportDirectItem item = new ReportDirectItem();

                    item.shapeKind = ary[0];
                    item.x = int.Parse(ary[1]);
                    item.y = int.Parse(ary[2]);
                    item.x2 = int.Parse(ary[3]);
                    item.y2 = int.Parse(ary[4]);
                    if (ary.Length > 5)
                    {
                        item.imageId = ary[5];
                    }
                    shapes.Add(shapeId, item);
                }
            }

            if (config.ContainsKey("_svg"))
            {
                var svgFilename = (String)config["_svg"];
                svgMode = !string.IsNullOrEmpty(svgFilename);
                if (svgMode)
                {
                    vectorOrgFileName = ConfigUtil.getAppConfig("configPath") + "/" + pid;
                    // _svg names the AbstractVectorLogic type created from hmsimage; templates are
                    // read from configPath/<pid>.svg and configPath/<pid>_<areaId>.svg.
                    vectorLogic = (AbstractVectorLogic)AssemblyUtil.createInstance("hmsimage", svgFilename);

                    if (config.ContainsKey("_density"))
                    {
                        vectorDensityXY = Double.Parse(config["_density"].ToString());
                    }

                    vectorLogic.setServerURL(CodeUtil.getName("90", "web-url"));
                }
            }

            if (config.ContainsKey("_images"))
            {
                imageIds = ((String)config["_images"]).Split(",".ToCharArray());
            }

            if (config.ContainsKey("_display"))
            {
                displayIds = ((String)config["_display"]).Split(",".ToCharArray());
            }

            if (config.ContainsKey("_iterate"))
            {
                iterateMode = true;

                String[] ary = ((String)config["_iterate"]).Split(",".ToCharArray());
                // Only the first field of _iterate is used, as the break column whose change of
                // value ends a detail group.
                breakId = ary[0];

                if (config.ContainsKey("_sub_areas"))
                {
                    subAreaIds = ((String)config["_sub_areas"]).Split(",".ToCharArray());
                    subPostion = new Hashtable();
                    foreach (var subAreaId in subAreaIds)
                    {
                        // An area without a '<id>.y' entry is expanded with start 0 and step 0, so
                        // all its rows get y 0.
                        var idKey = subAreaId + ".y";
                        if (config.ContainsKey(idKey))
                        {
                            var ary2 = ((String)config[idKey]).Split(",".ToCharArray());
                            var item = new ReportDirectItem();
                            item.y = int.Parse(ary2[0]);
                            item.y2 = int.Parse(ary2[1]);
                            subPostion.Add(idKey, item);
                        }
                    }
                }

                if (config.ContainsKey("_sub_columns"))
                {
                    subColIds = ((String)config["_sub_columns"]).Split(",".ToCharArray());
                }
            }

            // Print drives the page loop through pd_PrintPage before returning.
            pd.Print();

            return true;
        }

        // 画像描画（ラスター）
        private void drawImageRaster(Graphics g, String imageId, int px, int py, int pwidth, int pheight)
        {
            // imageId is a file path here; a width or height of 0 or less falls back to the
            // image's own size.
            using (var image = Image.FromFile(imageId))
            {
                g.DrawImage(image, px, py, pwidth > 0 ? pwidth : image.Width, pheight > 0 ? pheight : image.Height);
            }
        }

        // 画像描画（ベクター）
        private void drawImageVector(Graphics g, String imageId, int px, int py, int pwidth, int pheight)
        {
            // An empty id means this page's generated temp SVG, which is what an 'imagev' shape
            // with only five fields draws.
            String imageId2 = string.IsNullOrEmpty(imageId) ? vectorTempFileName : imageId;
            vectorLogic.drawImage(g, imageId2, px, py, pwidth, pheight, vectorDensityXY);
        }

        // ベクターファイル更新（同期的印刷）
        private void createTempVector(int wPageCnt, Hashtable recInfo)
        {
            // 初期化処理
            vectorTempDir = Path.GetTempPath();
            if (!Directory.Exists(vectorTempDir))
            {
                Directory.CreateDirectory(vectorTempDir);
            }
            // The name is the temp dir plus a timestamp to the second, pid and record index plus
            // one, e.g. index 0 of pid R1 gives '<time>_R1_1.svg'; the copy overwrites a
            // same-named file.
            vectorTempFileName = vectorTempDir + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + pid + "_" + (1 + wPageCnt).ToString() + ".svg";
            File.Copy(vectorOrgFileName + ".svg", vectorTempFileName, true);

            // サブテンプレート読込処理
            if (subAreaIds != null)
            {
                // Sub areas are spliced in as text before updateTempVector parses the file, so the
                // per-row elements they add exist when values are written.
                var sBody = File.ReadAllText(vectorTempFileName);
                foreach (var subId in subAreaIds)
                {
                    sBody = loadTempVectorSubArea(wPageCnt, sBody, subId);
                }
                File.WriteAllText(vectorTempFileName, sBody);
            }

            // 項目値反映処理
            updateTempVector(wPageCnt, recInfo);
        }

        // ベクターファイル更新（サブテンプレート読込み）
        private String loadTempVectorSubArea(int wPageCnt, String sBody, String subId)
        {
            var sb = new StringBuilder();
            var sSub = File.ReadAllText(vectorOrgFileName + "_" + subId + ".svg");

            int wPosYStart = 0, wPosDelta = 0;
            if (subPostion != null)
            {
                if (subPostion.ContainsKey(subId + ".y"))
                {
                    var item = (ReportDirectItem)subPostion[subId + ".y"];
                    wPosYStart = item.y;
                    wPosDelta = item.y2;
                }
            }

            var breakKeyValue = "";
            var wRow = 1;
            var posY = wPosYStart;
            // Copies the sub template once per record from wPageCnt on while the break value stays
            // that of the first record; e.g. start 100, step 20 and three matching records give
            // rows 1 to 3 at y 100, 120, 140. wPageCnt is a by-value copy, so pageCnt is
            // untouched.
            while (wPageCnt < results.Count)
            {
                var recInfo = (Hashtable)results[wPageCnt];
                var value2 = DbUtil.getDbString(recInfo[breakId]);
                if (wRow == 1)
                {
                    breakKeyValue = value2;
                }
                else
                {
                    if (!value2.Equals(breakKeyValue))
                    {
                        break;
                    }
                }

                var sub2 = sSub;
                sub2 = sub2.Replace("%ROW%", wRow.ToString());
                sub2 = sub2.Replace("%POS_Y%", posY.ToString());

                sb.AppendLine(sub2);

                wPageCnt++;
                wRow++;
                posY += wPosDelta;
            }

            // The placeholder must appear exactly as <g id="subId" /> in the main SVG text;
            // otherwise the text comes back unchanged.
            return sBody.Replace("<g id=\"" + subId + "\" />", sb.ToString());
        }

        // ベクターファイル更新（XML解析→XMLオブジェクト変更）
        private void parseVector(XmlNodeList nodes, String colId, String sValue, String attrId)
        {
            if (nodes == null) return;

            // Walks the whole tree depth-first and updates every node whose id equals colId, not
            // just the first one.
            foreach (XmlNode node in nodes)
            {
                if (node.Attributes != null)
                {
                    XmlAttribute xa = node.Attributes["id"];
                    if (xa != null && colId.Equals(xa.Value))
                    {
                        if (string.IsNullOrEmpty(attrId))
                        {
                            // A full-width space replaces an empty value, so the text node keeps
                            // some content.
                            node.InnerText = string.IsNullOrEmpty(sValue) ? "　" : sValue;
                        }
                        else
                        {
                            node.Attributes[attrId].Value = sValue;
                        }
                    }
                }

                if (node.HasChildNodes)
                {
                    parseVector(node.ChildNodes, colId, sValue, attrId);
                }
            }
        }

        // ベクターファイル更新
        private String getTempImageFilename(int imageNo, String sExt)
        {
            // The relative name '<pid>_image<n><ext>' goes into the href, while the file is
            // written to the temp dir beside the SVG, so a relative reference from the temp SVG
            // points at it.
            return pid + "_image" + imageNo.ToString() + sExt;
        }
        private void updateTempVector(int wPageCnt, Hashtable recInfo)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities named by the
            // template.
            doc.XmlResolver = null;
            doc.Load(vectorTempFileName);

            // サブテンプレート列項目の更新
            foreach (String id in colIds)
            {
                // Every configured column id is written, including those without a print position.
                parseVector(doc.ChildNodes, id, DbUtil.getDbString(recInfo[id]), "");
            }

            // サブテンプレート画像項目の更新
            if (imageIds != null)
            {
                var imageNo = 1;
                // Images are numbered from 1 in config order, e.g. the second id with
                // '<id>_filename' of 'a.jpg' is saved as '<pid>_image2.jpg'; without that key the
                // extension is '.png'. The href changes only when outputImageFile reports success.
                foreach (String imageId in imageIds)
                {
                    var key2 = imageId + "_filename";
                    var sExt = ".png";
                    if (recInfo.ContainsKey(key2))
                    {
                        var sFilename = recInfo[key2].ToString();
                        sExt = Path.HasExtension(sFilename) ? Path.GetExtension(sFilename) : sExt;
                    }
                    var sImageFilename = getTempImageFilename(imageNo, sExt);
                    var sFilename2 = vectorTempDir + sImageFilename;

                    var ok = ImageUtil.outputImageFile(sFilename2, recInfo[imageId]);
                    if (ok)
                    {
                        parseVector(doc.ChildNodes, imageId, sImageFilename, "xlink:href");
                    }

                    imageNo++;
                }
            }

            // サブテンプレート（画像）display属性の更新
            if (displayIds != null)
            {
                // Each display id puts the record's value into that element's display attribute.
                foreach (String id in displayIds)
                {
                    parseVector(doc.ChildNodes, id, DbUtil.getDbString(recInfo[id]), "display");
                }
            }

            // 同一テンプレートの繰返し処理
            if (iterateMode)
            {
                // 初回
                var sBreak = "";
                var wRow = 1;
                // Fills the rows made by loadTempVectorSubArea: it walks the same records under
                // the same break rule with row numbers from 1, so for row 2 and column amt the
                // element id 'amt2' gets the second record's amt.
                while (wPageCnt < results.Count)
                {
                    // レコード読込み
                    recInfo = (Hashtable)results[wPageCnt];

                    // 改行判定
                    var sBreak2 = DbUtil.getDbString(recInfo[breakId]);
                    if (wRow == 1)
                    {
                        sBreak = sBreak2;
                    }
                    else
                    {
                        if (!sBreak2.Equals(sBreak))
                        {
                            break;
                        }
                    }

                    var sRow = wRow.ToString();
                    foreach (String colId in subColIds)
                    {
                        parseVector(doc.ChildNodes, colId + sRow, DbUtil.getDbString(recInfo[colId]), "");
                    }

                    // 次へ
                    wPageCnt++;
                    wRow++;
                }
            }

            // ファイル更新
            doc.Save(vectorTempFileName);
        }

        // ページイベント（帳票印刷）
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // pageCnt points at this page's first record; in iterate mode that is the first record
            // of a break group.
            Hashtable recInfo = (Hashtable)results[pageCnt];

            // ベクターファイル作成
            if (svgMode)
            {
                // The temp SVG must exist before the shapes loop, since 'imagev' shapes with no
                // image id draw it.
                createTempVector(pageCnt, recInfo);
            }

            if ("mm".Equals(gUnit))
            {
                // With 'mm', all configured coordinates and offsets below are taken as
                // millimetres.
                e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            }

            int x = 0;
            int y = 0;

            if (marginFlg)  // プリンタのマージンを考慮する場合
            {
                x = e.MarginBounds.Left;
                y = e.MarginBounds.Top;
            }
            else if (offsetFlg)  // 明示的なオフセットを指定した場合
            {
                x = offsetX;
                y = offsetY;
            }
            else
            {
                if (hoseiFlg && "mm".Equals(gUnit))
                {
                    // Converts the printer's physical offset from device pixels to millimetres:
                    // pixels per mm = HORZRES / HORZSIZE. E.g. 4800 px over 200 mm is 24 px/mm, so
                    // a 120-pixel PHYSICALOFFSETX is 5 mm and x becomes -5, counting coordinates
                    // from the paper edge; the (int) cast truncates 5.9 to 5.
                    IntPtr hDc = e.Graphics.GetHdc();
                    const int PHYSICALOFFSETX = 112;
                    const int PHYSICALOFFSETY = 113;
                    const int HORZRES = 8;
                    const int VERTRES = 10;
                    const int HORZSIZE = 4;
                    const int VERTSIZE = 6;
                    double dpix = GetDeviceCaps(hDc, HORZRES);  // PRINTABLE WIDTH PIXELS
                    double dpiy = GetDeviceCaps(hDc, VERTRES);
                    double wmmx = GetDeviceCaps(hDc, HORZSIZE);  // PRINTER PAPER WIDTH MM
                    double wmmy = GetDeviceCaps(hDc, VERTSIZE);
                    double dpimmx = dpix / wmmx;
                    double dpimmy = dpiy / wmmy;
                    double offsetDotX = GetDeviceCaps(hDc, PHYSICALOFFSETX);
                    double offsetDotY = GetDeviceCaps(hDc, PHYSICALOFFSETY);
                    double offsetMilliX = offsetDotX / dpimmx;
                    double offsetMilliY = offsetDotY / dpimmy;
                    e.Graphics.ReleaseHdc(hDc);
                    x = -1 * ((int)offsetMilliX);
                    y = -1 * ((int)offsetMilliY);
                }
            }

            // 文字描画
            foreach (DictionaryEntry de in columns)
            {
                String columnId = (String)de.Key;
                ReportDirectItem item = (ReportDirectItem)de.Value;

                // Only columns with a position entry are in columns; each is drawn in the font
                // named in its entry, at the origin plus its offset.
                e.Graphics.DrawString(DbUtil.getDbString(recInfo[columnId]), (Font)fonts[item.fontId], Brushes.Black, x + item.x, y + item.y);
            }

            // 単純図形印刷
            foreach (DictionaryEntry de in shapes)
            {
                ReportDirectItem item = (ReportDirectItem)de.Value;

                // 線描画
                if ("line".Equals(item.shapeKind))
                {
                    e.Graphics.DrawLine(Pens.Black, x + item.x, y + item.y, x + item.x2, y + item.y2);
                }
                // 長方形描画
                else if ("rect".Equals(item.shapeKind))
                {
                    // Rect takes x2,y2 as width and height, unlike line, which takes them as the
                    // end point.
                    e.Graphics.DrawRectangle(Pens.Black, x + item.x, y + item.y, item.x2, item.y2);
                }
                // 画像描画（ラスター）
                else if ("image".Equals(item.shapeKind))
                {
                    drawImageRaster(e.Graphics, item.imageId, x + item.x, y + item.y, item.x2, item.y2);
                }
                // 画像描画（ベクター）
                else if ("imagev".Equals(item.shapeKind))
                {
                    drawImageVector(e.Graphics, item.imageId, x + item.x, y + item.y, item.x2, item.y2);
                }
            }

            // 明細繰返処理
            if (iterateMode)
            {
                // Skips every record whose break value equals that of this page's first record.
                // The first comparison is with that record itself, so pageCnt always moves at
                // least one; e.g. break values A,A,B make the first page consume indices 0 and 1,
                // and the next page starts at 2.
                var brk = DbUtil.getDbString(recInfo[breakId]);
                while (pageCnt < results.Count)
                {
                    recInfo = (Hashtable)results[pageCnt];
                    var brk2 = DbUtil.getDbString(recInfo[breakId]);
                    if (!brk2.Equals(brk))
                    {
                        break;
                    }
                    pageCnt++;
                }
            }
            else
            {
                pageCnt++;
            }

            // false here ends the Print loop started in run.
            e.HasMorePages = (pageCnt < results.Count);
        }

        /// <summary>
        /// Win32 GetDeviceCaps is used only for the physical-offset correction.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
    }

    // 帳票直接印刷（項目）
    public class ReportDirectItem
    {
        /// <summary>
        /// Columns use x, y and fontId; shapes use shapeKind, x, y, x2, y2 and optionally imageId;
        /// sub-area positions use y as start and y2 as step.
        /// </summary>
        public int x, y;
        public string fontId;

        public int x2, y2;
        public string shapeKind, imageId;
    }
}
