/*
 * Collects a recipe name, up to eight component names with weights and a total weight, and appends
 * them as one Recept element to rec.xml. The new recipe's ID is one more than Data.maxID, which
 * the recipe list sets when it reloads the file. Typed input is limited to digits. The add button
 * then parses every weight, checks that the filled slots come first, builds the element and saves
 * the file. The dialog closes only after a successful save; rejected input or an exception leaves
 * it open with the fields as typed.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Batch
{
    /// <summary>
    /// Логика взаимодействия для addrec.xaml
    /// </summary>
    public partial class addrec : Window
    {
        /// <summary>
        /// Number of filled component slots. It is assigned only when the first weight is nonzero,
        /// so with every weight empty it keeps its earlier value (0 on a new dialog) and the recipe
        /// is saved with that count.
        /// </summary>
        UInt16 nk;
        string st;
        byte i, j;
        int newID = 0;
        UInt16 attempts = 0;
        /// <summary>
        /// Component weights by slot, where 0 stands for an empty box; the order check and nk both
        /// rely on that meaning.
        /// </summary>
        UInt32[] b = new UInt32[8];
        /// <summary>
        /// str holds the component names and bs the weights as text, both by slot, ready to be
        /// written as element content.
        /// </summary>
        string[] str = new string[8], bs = new string[8];
        bool warn = false;
        /// <summary>
        /// A relative path, so the file is looked up in the current working directory; the recipe
        /// list window reads the same name.
        /// </summary>
        string fileName = "rec.xml";

        public addrec()
        {
            InitializeComponent();
            // For example, if the list found IDs 3, 7 and 5, Data.maxID is 7 and this recipe gets
            // ID 8.
            newID = Data.maxID + 1;
            l_idm.Content = "ID " + newID.ToString();

            // Each handler cancels a typed character that is not a digit. Text that arrives
            // without typing, such as a paste, does not go through these handlers, which is why
            // the add button parses the boxes again.
            tbves1.PreviewTextInput += new TextCompositionEventHandler(tbves1_PreviewTextInput);
            tbves2.PreviewTextInput += new TextCompositionEventHandler(tbves2_PreviewTextInput);
            tbves3.PreviewTextInput += new TextCompositionEventHandler(tbves3_PreviewTextInput);
            tbves4.PreviewTextInput += new TextCompositionEventHandler(tbves4_PreviewTextInput);
            tbves5.PreviewTextInput += new TextCompositionEventHandler(tbves5_PreviewTextInput);
            tbves6.PreviewTextInput += new TextCompositionEventHandler(tbves6_PreviewTextInput);
            tbves7.PreviewTextInput += new TextCompositionEventHandler(tbves7_PreviewTextInput);
            tbves8.PreviewTextInput += new TextCompositionEventHandler(tbves8_PreviewTextInput);
            tbves.PreviewTextInput += new TextCompositionEventHandler(tbves_PreviewTextInput);

        }

        void tbves1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled stops the character before it reaches the box; only the first
            // character of the composition is tested.
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves2_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves3_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves4_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves5_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves6_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves7_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves8_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }

        void tbves_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, 0)) { e.Handled = true; }
        }


        private void btn_cnl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btn_add_Click(object sender, RoutedEventArgs e)
        {

            // k only receives the parse result, which is discarded; the parse serves purely as a
            // check.
            double k;
            UInt32 t;
            bool w = false;

            warn = false;
            // The weights and the warning flag are fields, so they are cleared here; otherwise
            // values from a rejected earlier click would carry into this one.
            for (int s = 0; s < 8; s++) b[s] = 0;

            // Empty boxes are skipped and count as 0 later, and a box that does not parse as a
            // double sets w. Parsing as double accepts more than the UInt32 conversion below: a
            // value such as 5000000000 passes here, then overflows there and is reported by the
            // catch.
            if (tbves1.Text != "")
            {
                if (double.TryParse(tbves1.Text, out k)) { } else w = true;
            }
            if (tbves2.Text != "")
            {
                if (double.TryParse(tbves2.Text, out k)) { } else w = true;
            }
            if (tbves3.Text != "")
            {
                if (double.TryParse(tbves3.Text, out k)) { } else w = true;
            }
            if (tbves4.Text != "")
            {
                if (double.TryParse(tbves4.Text, out k)) { } else w = true;
            }
            if (tbves5.Text != "")
            {
                if (double.TryParse(tbves5.Text, out k)) { } else w = true;
            }
            if (tbves6.Text != "")
            {
                if (double.TryParse(tbves6.Text, out k)) { } else w = true;
            }
            if (tbves7.Text != "")
            {
                if (double.TryParse(tbves7.Text, out k)) { } else w = true;
            }
            if (tbves8.Text != "")
            {
                if (double.TryParse(tbves8.Text, out k)) { } else w = true;
            }
            if (tbves.Text != "")
            {
                if (double.TryParse(tbves.Text, out k)) { } else w = true;
            }

            // On a parse failure nothing is counted or written and the dialog stays open.
            if (w) MessageBox.Show("В весовые значения должны быть введены только числа!");
            else
                try
                {
                    // attempts counts every attempt that passes the parse check, whether or not a
                    // recipe is then saved.
                    attempts++;

                    // A missing file is created with an empty head root, so the Load below finds a
                    // root element to append to.
                    if (!File.Exists(fileName))
                    {
                        XmlTextWriter xWrt = new XmlTextWriter(fileName, Encoding.UTF8);
                        xWrt.WriteStartDocument();
                        xWrt.WriteStartElement("head");
                        xWrt.WriteEndElement();
                        xWrt.Close();
                    }

                    st = tbves.Text;
                    // The total weight is optional; an empty box stores 0.
                    if (st == "") t = 0; else t = Convert.ToUInt32(st);

                    st = tbves1.Text;
                    if (st != "") b[0] = Convert.ToUInt32(st); 
                    
                    st = tbves2.Text;
                    if (st != "") b[1] = Convert.ToUInt32(st); 
                    
                    st = tbves3.Text;
                    if (st != "") b[2] = Convert.ToUInt32(st); 
                    
                    st = tbves4.Text;
                    if (st != "") b[3] = Convert.ToUInt32(st); 
                    
                    st = tbves5.Text;
                    if (st != "") b[4] = Convert.ToUInt32(st); 
                    
                    st = tbves6.Text;
                    if (st != "") b[5] = Convert.ToUInt32(st);
                     
                    st = tbves7.Text;
                    if (st != "") b[6] = Convert.ToUInt32(st); 
                    
                    st = tbves8.Text;
                    if (st != "") b[7] = Convert.ToUInt32(st);

                    // Flags a gap, meaning any empty slot followed by a filled one. For weights 5,
                    // 0, 3, the pass with i = 1 and j = 2 sees b[1] == 0 and b[2] != 0. The outer
                    // loop stops before slot 7 because the last slot has nothing after it.
                    for (i = 0; i < 7; i++)
                    {
                        for (j = i; j < 8; j++) if (b[i] == 0 && b[j] != 0) warn=true;
                    }
                    
                    // Out-of-order input writes nothing and keeps the dialog open for correction.
                    if (warn) MessageBox.Show("Введите кмопоненты по порядку!");
                    else
                    {
                        // nk counts the leading nonzero weights; because the order check above
                        // passed, this equals the number of filled slots, from 1 to 8. With
                        // weights 5, 3, 0 it becomes 2.
                        if (b[0] != 0)
                        {
                            nk = 1;
                            if (b[1] != 0)
                            {
                                nk = 2;
                                if (b[2] != 0)
                                {
                                    nk = 3;
                                    if (b[3] != 0)
                                    {
                                        nk = 4;
                                        if (b[4] != 0)
                                        {
                                            nk = 5;
                                            if (b[5] != 0)
                                            {
                                                nk = 6;
                                                if (b[6] != 0)
                                                {
                                                    nk = 7;
                                                    if (b[7] != 0)
                                                    {
                                                        nk = 8;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        str[0] = tbname1.Text;
                        str[1] = tbname2.Text;
                        str[2] = tbname3.Text;
                        str[3] = tbname4.Text;
                        str[4] = tbname5.Text;
                        str[5] = tbname6.Text;
                        str[6] = tbname7.Text;
                        str[7] = tbname8.Text;

                        // A name typed beside an empty weight is dropped, so every saved name has
                        // a weight.
                        for (i = 0; i < 8; i++)
                            if (b[i] == 0) str[i] = "";

                        // Only the first nk weights are rewritten; later entries of bs keep what
                        // an earlier click put there.
                        for (int t2 = 0; t2 < nk; t2++)
                        { bs[t2] = ""; if (b[t2] != 0) bs[t2] = b[t2].ToString(); else bs[t2] = ""; }

                        // The file is reloaded here, so the element is appended to its current
                        // contents under the document's root element, which is head for a file
                        // created above.
                        XDocument xDoc = XDocument.Load(fileName);
                        // The element names must match those recepts.renew looks for. bs entries
                        // that were never assigned are still null, and null content gives an empty
                        // element.
                        XElement Recepts = new XElement("Recept",
                        new XAttribute("ID", newID.ToString()),
                        new XElement("Название", tbname.Text),
                        new XElement("Число_компонентов", nk.ToString()),
                        new XElement("Компонент_1", str[0]),
                        new XElement("Вес_1", bs[0]),
                        new XElement("Компонент_2", str[1]),
                        new XElement("Вес_2", bs[1]),
                        new XElement("Компонент_3", str[2]),
                        new XElement("Вес_3", bs[2]),
                        new XElement("Компонент_4", str[3]),
                        new XElement("Вес_4", bs[3]),
                        new XElement("Компонент_5", str[4]),
                        new XElement("Вес_5", bs[4]),
                        new XElement("Компонент_6", str[5]),
                        new XElement("Вес_6", bs[5]),
                        new XElement("Компонент_7", str[6]),
                        new XElement("Вес_7", bs[6]),
                        new XElement("Компонент_8", str[7]),
                        new XElement("Вес_8", bs[7]),

                        new XElement("Вес", t)
                        );
                        xDoc.Root.Add(Recepts);
                        // Save rewrites the whole file with the new element last among the root's
                        // children.
                        xDoc.Save(fileName);

                        // Closing returns control to the caller's ShowDialog, after which the
                        // recipe list reloads the file and sees the new entry.
                        this.Close();

                    }

                }
                catch (Exception ex)
                {
                    // Errors from file access, XML loading or the UInt32 conversions end up here;
                    // the message is shown and the dialog stays open for another try.
                    MessageBox.Show(ex.Message);
                }
        }
    }
}
