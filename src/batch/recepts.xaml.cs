/*
 * Lists the recipes stored in rec.xml, shows the components of the selected one, and copies a
 * chosen recipe into the static Data fields. Each call to renew reloads the file into several
 * views: an XDocument used for deleting, an XElement bound to LibraryView and written back by the
 * save button, a DataSet, and an XmlDocument that is walked to fill parallel arrays indexed by
 * position in the combo box. Adding, deleting and saving each change the file and then call renew,
 * which also sets Data.maxID for the add dialog. The selection handler and the OK button read only
 * the arrays.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Batch
{
    /// <summary>
    /// Логика взаимодействия для recepts.xaml
    /// </summary>
    public partial class recepts : Window
    {   
        /// <summary>
        /// Copy of the file used by the delete button; it is replaced on every renew, so it
        /// reflects the file as last loaded.
        /// </summary>
        XDocument doc;
        XmlElement xRoot;
        /// <summary>
        /// Bound as LibraryView's DataContext; the save button writes this element, with any
        /// changes made through the binding, back to the file.
        /// </summary>
        XElement TrackList;

        DataSet ds = new DataSet("recs");
        /// <summary>
        /// The fixed 255 slots limit the file to 255 recipes; one more throws inside renew, and
        /// that error is shown, but the list is left half built.
        /// </summary>
        string[] mas_ves = new string[255], mas_id = new string[255], 
            mas_recept = new string[255], mas_komp = new string[255];
        /// <summary>
        /// The first index is the recipe's position in the file and in the combo box; the second is
        /// the component number, 1 to 8, as in the element names.
        /// </summary>
        string[,] mas_val = new string[255, 255], mas_name = new string[255, 255];

        UInt16 i = 1, j = 1, k = 1;
        int sel_in = 0;
        string fileName = "rec.xml";
        XmlDocument xDoc = new XmlDocument();

        public recepts()
        {
            InitializeComponent();
            renew();
        }

        private void renew()
        {
            UInt16 nk = 0;
            // The counters and combo items are reset because renew runs again after every add,
            // delete and save.
            i = 1; j = 1; k = 1;
            cbox_devid.Items.Clear();

            // As in the add dialog, a missing file is created with an empty head root so the loads
            // below have a document to parse.
            if (!File.Exists(fileName))
            {
                XmlTextWriter xWrt = new XmlTextWriter(fileName, Encoding.UTF8);
                xWrt.WriteStartDocument();
                xWrt.WriteStartElement("head");
                xWrt.WriteEndElement();
                xWrt.Close();
            }

            doc = XDocument.Load(fileName);
            xDoc.XmlResolver = null;
            xDoc.Load(fileName);
            XmlElement xRoot = xDoc.DocumentElement;

            TrackList = XElement.Load(fileName);
            LibraryView.DataContext = TrackList;

            using (XmlReader reader = XmlReader.Create(fileName))
                ds.ReadXml(reader);

            try
            {
                i = 0;
                // Walks the root's children in file order, so position i here is the index of the
                // same recipe in the combo box. A child without attributes leaves mas_id[i]
                // holding whatever an earlier renew stored there.
                foreach (XmlNode xnode in xRoot)
                {
                    if (xnode.Attributes.Count > 0)
                    {
                        // If the element has attributes but no ID, GetNamedItem returns null, the
                        // next line throws, and the catch below shows the message.
                        XmlNode attr = xnode.Attributes.GetNamedItem("ID");
                        mas_id[i] = attr.Value;

                    }
                    // Child names are matched against those the add dialog writes; an absent
                    // element leaves its array slot as it was.
                    foreach (XmlNode childnode in xnode.ChildNodes)
                    {
                        if (childnode.Name == "Название") mas_recept[i] = childnode.InnerText;
                        if (childnode.Name == "Число_компонентов") mas_komp[i] = childnode.InnerText;

                        if (childnode.Name == "Компонент_1") mas_name[i,1] = childnode.InnerText;
                        if (childnode.Name == "Вес_1") mas_val[i,1] = childnode.InnerText;

                        if (childnode.Name == "Компонент_2") mas_name[i,2] = childnode.InnerText;
                        if (childnode.Name == "Вес_2") mas_val[i,2] = childnode.InnerText;

                        if (childnode.Name == "Компонент_3") mas_name[i,3] = childnode.InnerText;
                        if (childnode.Name == "Вес_3") mas_val[i,3] = childnode.InnerText;

                        if (childnode.Name == "Компонент_4") mas_name[i,4] = childnode.InnerText;
                        if (childnode.Name == "Вес_4") mas_val[i,4] = childnode.InnerText;


                        if (childnode.Name == "Компонент_5") mas_name[i,5] = childnode.InnerText;
                        if (childnode.Name == "Вес_5") mas_val[i,5] = childnode.InnerText;

                        if (childnode.Name == "Компонент_6") mas_name[i,6] = childnode.InnerText;
                        if (childnode.Name == "Вес_6") mas_val[i,6] = childnode.InnerText;

                        if (childnode.Name == "Компонент_7") mas_name[i,7] = childnode.InnerText;
                        if (childnode.Name == "Вес_7") mas_val[i,7] = childnode.InnerText;

                        if (childnode.Name == "Компонент_8") mas_name[i,8] = childnode.InnerText;
                        if (childnode.Name == "Вес_8") mas_val[i,8] = childnode.InnerText;

                        if (childnode.Name == "Вес") mas_ves[i] = childnode.InnerText;

                    }
                    i++;
                }
                for (j = 0; j < i; j++)
                {
                    string st = mas_id[j];
                    st += " - " + mas_recept[j];
                    cbox_devid.Items.Insert(j, st);
                }

                // With no recipes this selects index -1 on an empty list, and mas_id[0] is null
                // (or the ID of a recipe deleted since), which the conversion below reads as 0.
                cbox_devid.SelectedIndex = 0;

                l_rk.Content = "Рецептов в базе: " + cbox_devid.Items.Count.ToString();

                // Data.maxID becomes the largest ID among the recipes read. For IDs 3, 7 and 5 it
                // is 7, and the add dialog then uses 8.
                Data.maxID = Convert.ToInt32(mas_id[0]);

                for (j = 1; j < i; j++) if (Convert.ToInt32(mas_id[j]) > Data.maxID) Data.maxID = Convert.ToInt32(mas_id[j]);
            }
            catch (Exception ex)
            {
                // Errors while reading are shown, and whatever was filled before the failure stays
                // in the arrays and the combo box.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Every Recept with the selected ID is removed from doc and the file is rewritten. Changes
        /// held only in TrackList are not part of doc, and renew then reloads the grid from the
        /// file.
        /// </summary>
        private void btn_del_Click(object sender, RoutedEventArgs e)
        {
            int res;
            string s_id="";
            res = cbox_devid.SelectedIndex;
            // With nothing selected res is -1 and there is nothing to delete.
            if (res < 0) return;
            s_id = mas_id[res];

            var delete = doc.Root.Descendants("Recept").Where(t => t.Attribute("ID").Value == s_id);
            delete.Remove();
            doc.Save(fileName);

            renew();
        }

        /// <summary>
        /// renew sets the selection back to the first recipe, so the index taken before saving is
        /// restored afterwards.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            int num = 0;
            num = cbox_devid.SelectedIndex;

            TrackList.Save(fileName);
            renew();
            cbox_devid.SelectedIndex = num;
        }

        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the add dialog closes, by add or by cancel, and the reload
            // then picks up any new recipe.
            addrec f = new addrec();
            f.ShowDialog();
            renew();
        }

        private void cbchanged(object sender, EventArgs e)
        {

            try
            {
                 // With nothing selected the index is -1, the array access throws, and the empty
                 // catch leaves the labels as they were.
                 sel_in = cbox_devid.SelectedIndex;

                 l_rname.Content = mas_recept[sel_in];

                 l_kn1.Content = mas_name[sel_in, 1];
                 l_kv1.Content = mas_val[sel_in, 1];

                 l_kn2.Content = mas_name[sel_in, 2];
                 l_kv2.Content = mas_val[sel_in, 2];

                 l_kn3.Content = mas_name[sel_in,3];
                 l_kv3.Content = mas_val[sel_in,3];

                 l_kn4.Content = mas_name[sel_in,4];
                 l_kv4.Content = mas_val[sel_in,4];

                 l_kn5.Content = mas_name[sel_in,5];
                 l_kv5.Content = mas_val[sel_in,5];

                 l_kn6.Content = mas_name[sel_in,6];
                 l_kv6.Content = mas_val[sel_in,6];

                 l_kn7.Content = mas_name[sel_in,7];
                 l_kv7.Content = mas_val[sel_in,7];

                 l_kn8.Content = mas_name[sel_in,8];
                 l_kv8.Content = mas_val[sel_in,8];
            }
            catch (Exception ex)
            { }

        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            sel_in = cbox_devid.SelectedIndex;
            if (sel_in < 0) return;

            // Empty weights become "0" in the array itself, so they stay 0 when this recipe is
            // shown again. Weights that are still null, from absent elements, convert to 0 below.
            for(int l=1;l<9;l++) if (mas_val[sel_in,l] == "") mas_val[sel_in,l] = "0";

            // A weight edited in the grid may not be a number: then nothing is chosen and the
            // window stays open.
            bool w = false;
            uint v;
            for (int l = 1; l < 9; l++) if (mas_val[sel_in, l] != null && !UInt32.TryParse(mas_val[sel_in, l], out v)) w = true;
            if (mas_ves[sel_in] != null && !UInt32.TryParse(mas_ves[sel_in], out v)) w = true;
            if (w) { MessageBox.Show("В весовые значения должны быть введены только числа!"); return; }

            // The selected recipe is copied into the static Data fields; the weights and the total
            // are known to parse at this point.
            Data.n_k = Convert.ToByte(mas_komp[sel_in]);
            Data.r_name = mas_recept[sel_in];

            Data.k1 = Convert.ToUInt32(mas_val[sel_in, 1]);
            Data.k2 = Convert.ToUInt32(mas_val[sel_in, 2]);
            Data.k3 = Convert.ToUInt32(mas_val[sel_in, 3]);
            Data.k4 = Convert.ToUInt32(mas_val[sel_in, 4]);
            Data.k5 = Convert.ToUInt32(mas_val[sel_in, 5]);
            Data.k6 = Convert.ToUInt32(mas_val[sel_in, 6]);
            Data.k7 = Convert.ToUInt32(mas_val[sel_in, 7]);
            Data.k8 = Convert.ToUInt32(mas_val[sel_in, 8]);

            Data.totves = Convert.ToUInt32(mas_ves[sel_in]);

            Data.name1 = mas_name[sel_in, 1];
            Data.name2 = mas_name[sel_in, 2];
            Data.name3 = mas_name[sel_in, 3];
            Data.name4 = mas_name[sel_in, 4];
            Data.name5 = mas_name[sel_in, 5];
            Data.name6 = mas_name[sel_in, 6];
            Data.name7 = mas_name[sel_in, 7];
            Data.name8 = mas_name[sel_in, 8];

            this.Close();
        }
    }
}
