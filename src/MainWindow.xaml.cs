/*
 * Loads an embedded XML data set with ingredient, effect and two- and three-ingredient combination
 * tables, and runs a WPF window that queries it. Window_Loaded fills the shared static DataSet and
 * binds its tables to the controls, and every other handler reads from it, so it has to run first.
 * Choosing an ingredient in the combo box or the full grid, which are kept in step, shows its four
 * effects. It also lists other ingredients that share each effect, through the text boxes'
 * TextChanged handlers, and filters the combination tables to rows that contain it. Choosing an
 * effect lists the ingredients that carry it and filters the combinations by that effect, while a
 * slider scales column widths and resizing splits four panels into quarters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Reflection;
using System.IO;

namespace Skyrim_Alchemy_By_Belnoto
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shared by every handler and filled once in Window_Loaded. Lookups elsewhere index Rows
        /// by ID minus one, so each table's IDs must start at 1 and run in row order with no gaps.
        /// </summary>
        public static DataSet tES5DataSet = new DataSet();

        int eID_to_number(object eID)
        {
            if (Convert.IsDBNull(eID))
                return 0;
            return Convert.ToInt32(tES5DataSet.Tables["Effect"].Rows[Convert.ToInt32(eID) - 1]["EffectIsGood"]);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The name is the assembly's manifest resource name, namespace first.
            // GetManifestResourceStream returns null when no resource has that exact name, so
            // renaming the file or the namespace breaks loading.
            Stream dataStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Skyrim_Alchemy_By_Belnoto.TES5data2.2.xml");
            // ReadXml builds the tables and their columns from the XML, so the table and column
            // names used throughout this class must match the element names in the resource.
            tES5DataSet.ReadXml(dataStream);

            // The grid and the combo box share one table, so a row object picked in one is also an
            // item of the other, which the two SelectionChanged handlers rely on.
            this.ingredientDataGrid.DataContext = tES5DataSet.Tables["Ingredient"];
            this.ingredientComboBox.DataContext = tES5DataSet.Tables["Ingredient"];

            this.effectComboBox.DataContext = tES5DataSet.Tables["Effect"];
            this.combo2DataGrid.DataContext = tES5DataSet.Tables["combo2"];
            this.combo3DataGrid.DataContext = tES5DataSet.Tables["combo3"];
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Shows fixed About text in a modal message box titled About.
            MessageBox.Show("上古5炼金手册 2.2 彩色大字版（12.12.11更新)\n\n作者: BELNOTO \n\n如发现错误或有好的建议请联系\nauthor@alchemy.example \n\n这已是我能想到关于炼金的全部。\n除fixbug外如无特殊情况不再更新。多谢大家的支持！", "About");
        }

        /// <summary>
        /// Fills the four effect boxes and the two combo grids for the chosen ingredient. Each
        /// effect box is emptied before it is set, so its TextChanged handler, which fills the
        /// SimilarBox list, runs on every choice, even when the next ingredient has the same text
        /// in that slot.
        /// </summary>
        private void ingredientComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is expected to be the ingredient ID, at least 1. ID 5 reads Rows[4]
            // below.
            int ingID = Convert.ToInt32(this.ingredientComboBox.SelectedValue);
            this.effect1CnTextBox.Text = "";
            this.effect2CnTextBox.Text = "";
            this.effect3CnTextBox.Text = "";
            this.effect4CnTextBox.Text = "";
            this.effect1CnTextBox.Text = tES5DataSet.Tables["Ingredient"].Rows[ingID - 1]["Effect1Cn"].ToString();
            this.effect2CnTextBox.Text = tES5DataSet.Tables["Ingredient"].Rows[ingID - 1]["Effect2Cn"].ToString();
            this.effect3CnTextBox.Text = tES5DataSet.Tables["Ingredient"].Rows[ingID - 1]["Effect3Cn"].ToString();
            this.effect4CnTextBox.Text = tES5DataSet.Tables["Ingredient"].Rows[ingID - 1]["Effect4Cn"].ToString();

            // This raises ingredientDataGrid_SelectionChanged, which sets the combo box to the
            // item it already holds, so the round trip ends there.
            this.ingredientDataGrid.SelectedItem = this.ingredientComboBox.SelectedItem;

            // Clone copies only the columns, not the rows. The matches therefore fit the same
            // schema, and each choice gets a fresh table, so the grid never keeps rows from an
            // earlier ingredient.
            DataTable combo2selecteddataTable = tES5DataSet.Tables["combo2"].Clone();
            this.combo2selecteddataGrid0.DataContext = combo2selecteddataTable;
            foreach (DataRow drow in tES5DataSet.Tables["combo2"].Rows)
            {
                int tempID1 = Convert.ToInt32(drow["ID1"]);
                int tempID2 = Convert.ToInt32(drow["ID2"]);
                // The ingredient may sit in either slot of a pair. With ingID 7, a row with ID1 3
                // and ID2 7 is kept.
                if (ingID == tempID1 || ingID == tempID2)
                {
                    // A DataRow can belong to only one table, so its values are copied through
                    // ItemArray into a new row of the filtered table.
                    combo2selecteddataTable.Rows.Add(drow.ItemArray);
                }
            }

            DataTable combo3selecteddataTable = tES5DataSet.Tables["combo3"].Clone();
            this.combo3selecteddataGrid0.DataContext = combo3selecteddataTable;
            foreach (DataRow drow in tES5DataSet.Tables["combo3"].Rows)
            {
                int tempID1 = Convert.ToInt32(drow["ID1"]);
                int tempID2 = Convert.ToInt32(drow["ID2"]);
                int tempID3 = Convert.ToInt32(drow["ID3"]);
                // The same test covers three slots, because a combo3 row names three ingredients.
                if (ingID == tempID1 || ingID == tempID2 || ingID == tempID3)
                {
                    combo3selecteddataTable.Rows.Add(drow.ItemArray);
                }
            }

        }

        private void effectComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared first, because the loop below only appends.
            this.SameEffectBox1.Text = "";
            // IDs are compared as strings here and in the loops below. The selected value "12"
            // matches any slot whose value prints as "12", and empty slots print as an empty
            // string.
            string selectedEID = this.effectComboBox.SelectedValue.ToString();
            foreach (DataRow drow in tES5DataSet.Tables["Ingredient"].Rows)
            {
                string eid1 = drow["Effect1ID"].ToString();
                string eid2 = drow["Effect2ID"].ToString();
                string eid3 = drow["Effect3ID"].ToString();
                string eid4 = drow["Effect4ID"].ToString();
                if (eid1 == selectedEID || eid2 == selectedEID || eid3 == selectedEID || eid4 == selectedEID)
                {
                    // Each match adds one line in the form "Chinese name  (English name)", ending
                    // in CRLF, and the whole Text is rebuilt each time.
                    this.SameEffectBox1.Text = this.SameEffectBox1.Text + drow["NameCn"] + "  (" + drow["nameEn"] + ")\r\n";
                }
            }

            // Combo2 rows carry four effect columns, EID1 to EID4, and combo3 rows carry five. The
            // filtered results go to combo2selecteddataGrid and combo3selecteddataGrid, not to the
            // "0" grids that the ingredient choice fills.
            DataTable combo2selecteddataTable = tES5DataSet.Tables["combo2"].Clone();
            this.combo2selecteddataGrid.DataContext = combo2selecteddataTable;
            foreach (DataRow drow in tES5DataSet.Tables["combo2"].Rows)
            {
                string eid1 = Convert.ToString(drow["EID1"]);
                string eid2 = Convert.ToString(drow["EID2"]);
                string eid3 = Convert.ToString(drow["EID3"]);
                string eid4 = Convert.ToString(drow["EID4"]);
                if (selectedEID == eid1 || selectedEID == eid2 || selectedEID == eid3 || selectedEID == eid4)
                {
                    combo2selecteddataTable.Rows.Add(drow.ItemArray);
                }
            }

            DataTable combo3selecteddataTable = tES5DataSet.Tables["combo3"].Clone();
            this.combo3selecteddataGrid.DataContext = combo3selecteddataTable;
            foreach (DataRow drow in tES5DataSet.Tables["combo3"].Rows)
            {
                string eid1 = Convert.ToString(drow["EID1"]);
                string eid2 = Convert.ToString(drow["EID2"]);
                string eid3 = Convert.ToString(drow["EID3"]);
                string eid4 = Convert.ToString(drow["EID4"]);
                string eid5 = Convert.ToString(drow["EID5"]);
                if (selectedEID == eid1 || selectedEID == eid2 || selectedEID == eid3 || selectedEID == eid4 || selectedEID == eid5)
                {
                    combo3selecteddataTable.Rows.Add(drow.ItemArray);
                }
            }
        }

        /// <summary>
        /// Runs whenever the first effect box changes, which happens on every ingredient choice.
        /// It lists other ingredients that share that effect.
        /// </summary>
        private void effect1CnTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SimilarBox1.Text = "";
            // The lookup uses the selected ingredient's effect ID from the table, not the text in
            // the box, so this gives the same result whether it runs on the clearing pass or on
            // the filling pass.
            int ingredientID = Convert.ToInt32(this.ingredientComboBox.SelectedValue);
            string eid = tES5DataSet.Tables["Ingredient"].Rows[ingredientID - 1]["Effect1ID"].ToString();
            foreach (DataRow drow in tES5DataSet.Tables["Ingredient"].Rows)
            {
                string eid1 = drow["Effect1ID"].ToString();
                string eid2 = drow["Effect2ID"].ToString();
                string eid3 = drow["Effect3ID"].ToString();
                string eid4 = drow["Effect4ID"].ToString();
                // Any of the four slots counts, since a shared effect can sit at a different
                // position in another ingredient.
                if (eid1 == eid || eid2 == eid || eid3 == eid || eid4 == eid)
                {
                    // Drops the chosen ingredient itself, which always matches its own effect.
                    if (Convert.ToInt32(drow["ID"]) != ingredientID)
                    {
                        this.SimilarBox1.Text = this.SimilarBox1.Text + drow["NameCn"] + "  (" + drow["nameEn"] + ")\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Works like the first effect box, but for the ingredient's second effect slot, Effect2ID,
        /// writing to SimilarBox2.
        /// </summary>
        private void effect2CnTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SimilarBox2.Text = "";
            int ingredientID = Convert.ToInt32(this.ingredientComboBox.SelectedValue);
            string eid = tES5DataSet.Tables["Ingredient"].Rows[ingredientID - 1]["Effect2ID"].ToString();
            foreach (DataRow drow in tES5DataSet.Tables["Ingredient"].Rows)
            {
                string eid1 = drow["Effect1ID"].ToString();
                string eid2 = drow["Effect2ID"].ToString();
                string eid3 = drow["Effect3ID"].ToString();
                string eid4 = drow["Effect4ID"].ToString();
                if (eid1 == eid || eid2 == eid || eid3 == eid || eid4 == eid)
                {
                    if (Convert.ToInt32(drow["ID"]) != ingredientID)
                    {
                        this.SimilarBox2.Text = this.SimilarBox2.Text + drow["NameCn"] + "  (" + drow["nameEn"] + ")\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Works like the first effect box, but for the third slot, Effect3ID, writing to
        /// SimilarBox3.
        /// </summary>
        private void effect3CnTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SimilarBox3.Text = "";
            int ingredientID = Convert.ToInt32(this.ingredientComboBox.SelectedValue);
            string eid = tES5DataSet.Tables["Ingredient"].Rows[ingredientID - 1]["Effect3ID"].ToString();
            foreach (DataRow drow in tES5DataSet.Tables["Ingredient"].Rows)
            {
                string eid1 = drow["Effect1ID"].ToString();
                string eid2 = drow["Effect2ID"].ToString();
                string eid3 = drow["Effect3ID"].ToString();
                string eid4 = drow["Effect4ID"].ToString();
                if (eid1 == eid || eid2 == eid || eid3 == eid || eid4 == eid)
                {
                    if (Convert.ToInt32(drow["ID"]) != ingredientID)
                    {
                        this.SimilarBox3.Text = this.SimilarBox3.Text + drow["NameCn"] + "  (" + drow["nameEn"] + ")\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Works like the first effect box, but for the fourth slot, Effect4ID, writing to
        /// SimilarBox4.
        /// </summary>
        private void effect4CnTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SimilarBox4.Text = "";
            int ingredientID = Convert.ToInt32(this.ingredientComboBox.SelectedValue);
            string eid = tES5DataSet.Tables["Ingredient"].Rows[ingredientID - 1]["Effect4ID"].ToString();
            foreach (DataRow drow in tES5DataSet.Tables["Ingredient"].Rows)
            {
                string eid1 = drow["Effect1ID"].ToString();
                string eid2 = drow["Effect2ID"].ToString();
                string eid3 = drow["Effect3ID"].ToString();
                string eid4 = drow["Effect4ID"].ToString();
                if (eid1 == eid || eid2 == eid || eid3 == eid || eid4 == eid)
                {
                    if (Convert.ToInt32(drow["ID"]) != ingredientID)
                    {
                        this.SimilarBox4.Text = this.SimilarBox4.Text + drow["NameCn"] + "  (" + drow["nameEn"] + ")\r\n";
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the combo box in step when a row is picked in the full table. This in turn fills
        /// the query tab for that ingredient. A cleared selection (Ctrl+click on the chosen row)
        /// leaves the combo box as it is.
        /// </summary>
        private void ingredientDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ingredientDataGrid.SelectedItem != null)
                this.ingredientComboBox.SelectedItem = this.ingredientDataGrid.SelectedItem;
        }

        /// <summary>
        /// Each of the four effect panels gets a quarter of bigGrid's width through its left and
        /// right margins, with a top margin of 30. With an ActualWidth of 800, panel 2 has a left
        /// margin of 201 and a right margin of 400, so it spans 201 to 400. It uses ActualWidth, so
        /// it reflects the size after layout.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.effect1fullgrid.Margin = new Thickness(1,30,0.75*bigGrid.ActualWidth,0);
            this.effect2fullgrid.Margin = new Thickness(1+0.25*bigGrid.ActualWidth, 30, 0.5 * bigGrid.ActualWidth, 0);
            this.effect3fullgrid.Margin = new Thickness(1+0.5*bigGrid.ActualWidth, 30, 0.25 * bigGrid.ActualWidth,0);
            this.effect4fullgrid.Margin = new Thickness(1+0.75*bigGrid.ActualWidth, 30, 0,0);
        }

        /// <summary>
        /// Every column width is a fixed multiple of the slider value: 3 for index and count
        /// columns, 5 for the console ID, 7.5 for Chinese names, 8 for English text and 8.5 for
        /// Chinese effects. A value of 10 gives 30, 50, 75, 80 and 85.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.nameCnColumn.Width = 7.5 * this.slider1.Value;
            this.nameEnColumn.Width = 8 * this.slider1.Value;
            this.effect1CnColumn.Width = 8.5 * this.slider1.Value;
            this.effect2CnColumn.Width = 8.5 * this.slider1.Value;
            this.effect3CnColumn.Width = 8.5 * this.slider1.Value;
            this.effect4CnColumn.Width = 8.5 * this.slider1.Value;
            this.effect1EnColumn.Width = 8 * this.slider1.Value;
            this.effect2EnColumn.Width = 8 * this.slider1.Value;
            this.effect3EnColumn.Width = 8 * this.slider1.Value;
            this.effect4EnColumn.Width = 8 * this.slider1.Value;
            this.consoleIDColumn.Width = 5 * this.slider1.Value;

            // The two combination grids follow the same column order: index, ingredient names,
            // three count columns, then effects. Combo3 has one more name and one more effect.
            this.combo2IndexColumn.Width = 3 * this.slider1.Value;
            this.combo2Name1Column.Width = 7.5 * this.slider1.Value;
            this.combo2Name2Column.Width = 7.5 * this.slider1.Value;
            this.combo2ENumColumn.Width = 3 * this.slider1.Value;
            this.combo2GoodENumColumn.Width = 3 * this.slider1.Value;
            this.combo2BadENumColumn.Width = 3 * this.slider1.Value;
            this.combo2Effect1Column.Width = 8.5 * this.slider1.Value;
            this.combo2Effect2Column.Width = 8.5 * this.slider1.Value;
            this.combo2Effect3Column.Width = 8.5 * this.slider1.Value;
            this.combo2Effect4Column.Width = 8.5 * this.slider1.Value;

            this.combo3IndexColumn.Width = 3 * this.slider1.Value;
            this.combo3Name1Column.Width = 7.5 * this.slider1.Value;
            this.combo3Name2Column.Width = 7.5 * this.slider1.Value;
            this.combo3Name3Column.Width = 7.5 * this.slider1.Value;
            this.combo3ENumColumn.Width = 3 * this.slider1.Value;
            this.combo3GoodENumColumn.Width = 3 * this.slider1.Value;
            this.combo3BadENumColumn.Width = 3 * this.slider1.Value;
            this.combo3Effect1Column.Width = 8.5 * this.slider1.Value;
            this.combo3Effect2Column.Width = 8.5 * this.slider1.Value;
            this.combo3Effect3Column.Width = 8.5 * this.slider1.Value;
            this.combo3Effect4Column.Width = 8.5 * this.slider1.Value;
            this.combo3Effect5Column.Width = 8.5 * this.slider1.Value;

            // The numbered column sets "s1" and "s" repeat the combo2 and combo3 layouts by
            // position. Column 0 is the index, 1 and 2 (and 3 in combo3) are names, the next three
            // are counts, and the rest are effects, so each keeps the same ratios.
            this.combo2Column0s1.Width = 3 * this.slider1.Value;
            this.combo2Column1s1.Width = 7.5 * this.slider1.Value;
            this.combo2Column2s1.Width = 7.5 * this.slider1.Value;
            this.combo2Column3s1.Width = 3 * this.slider1.Value;
            this.combo2Column4s1.Width = 3 * this.slider1.Value;
            this.combo2Column5s1.Width = 3 * this.slider1.Value;
            this.combo2Column6s1.Width = 8.5 * this.slider1.Value;
            this.combo2Column7s1.Width = 8.5 * this.slider1.Value;
            this.combo2Column8s1.Width = 8.5 * this.slider1.Value;
            this.combo2Column9s1.Width = 8.5 * this.slider1.Value;

            this.combo3Column0s1.Width = 3 * this.slider1.Value;
            this.combo3Column1s1.Width = 7.5 * this.slider1.Value;
            this.combo3Column2s1.Width = 7.5 * this.slider1.Value;
            this.combo3Column3s1.Width = 7.5 * this.slider1.Value;
            this.combo3Column4s1.Width = 3 * this.slider1.Value;
            this.combo3Column5s1.Width = 3 * this.slider1.Value;
            this.combo3Column6s1.Width = 3 * this.slider1.Value;
            this.combo3Column7s1.Width = 8.5 * this.slider1.Value;
            this.combo3Column8s1.Width = 8.5 * this.slider1.Value;
            this.combo3Column9s1.Width = 8.5 * this.slider1.Value;
            this.combo3Column10s1.Width = 8.5 * this.slider1.Value;
            this.combo3Column11s1.Width = 8.5 * this.slider1.Value;

            // This second numbered set gets the same widths as the "s1" set above, so matching
            // columns stay the same size in both.
            this.combo2Column0s.Width = 3 * this.slider1.Value;
            this.combo2Column1s.Width = 7.5 * this.slider1.Value;
            this.combo2Column2s.Width = 7.5 * this.slider1.Value;
            this.combo2Column3s.Width = 3 * this.slider1.Value;
            this.combo2Column4s.Width = 3 * this.slider1.Value;
            this.combo2Column5s.Width = 3 * this.slider1.Value;
            this.combo2Column6s.Width = 8.5 * this.slider1.Value;
            this.combo2Column7s.Width = 8.5 * this.slider1.Value;
            this.combo2Column8s.Width = 8.5 * this.slider1.Value;
            this.combo2Column9s.Width = 8.5 * this.slider1.Value;

            this.combo3Column0s.Width = 3 * this.slider1.Value;
            this.combo3Column1s.Width = 7.5 * this.slider1.Value;
            this.combo3Column2s.Width = 7.5 * this.slider1.Value;
            this.combo3Column3s.Width = 7.5 * this.slider1.Value;
            this.combo3Column4s.Width = 3 * this.slider1.Value;
            this.combo3Column5s.Width = 3 * this.slider1.Value;
            this.combo3Column6s.Width = 3 * this.slider1.Value;
            this.combo3Column7s.Width = 8.5 * this.slider1.Value;
            this.combo3Column8s.Width = 8.5 * this.slider1.Value;
            this.combo3Column9s.Width = 8.5 * this.slider1.Value;
            this.combo3Column10s.Width = 8.5 * this.slider1.Value;
            this.combo3Column11s.Width = 8.5 * this.slider1.Value;
        }
    }


}
