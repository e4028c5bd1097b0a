// Copied from MediaBaseMobile.UI.DetailListBox (the list and keys), changed only here: namespace test, Template for ItemTemplate, and the vehicle record (fahrzeug table) it edits.
namespace test
{
    using System;
    using System.Windows.Forms;
    using System.Data.SqlServerCe;
    using Fluid.Controls;

    /// <summary>
    /// The vehicle editor: one DetailTemplate row per field of the vehicle DBfahrzeugid (0 = a new one).
    /// </summary>
    public class DetailListBox : ListBoxBase
    {
        private DetailTemplate template;
        private NotifyList details;

        public int DBfahrzeugid = 0;
        public FahrzeugData fd;

        /// <summary>The columns of the fahrzeug table that the editor shows, in their order.</summary>
        static readonly string[] fields = { "Name", "Ort", "PLZ", "Marke", "Typ", "PS" };

        protected override void InitControl()
        {
            base.InitControl();
            this.template = new DetailTemplate();
            this.Template = this.template;
            // Must follow the template assignment, because the row height is read from that
            // template.
            ItemHeight = this.Template.Height;
        }

        public NotifyList Details
        {
            get
            {
                return details;
            }
            set
            {
                // Rebinding happens only when a different list instance is assigned. Setting the
                // same list again does not refresh DataSource.
                if (this.details != value)
                {
                    this.details = value;
                    this.DataSource = value;
                }
            }
        }

        /// <summary>Reads the vehicle DBfahrzeugid into fd, or starts a blank one for id 0.</summary>
        public void Load()
        {
            // Every field starts as empty text, which the upload sends as it is.
            fd = new FahrzeugData();
            foreach (string f in fields)
                fd.Values[f] = "";
            fd.CreateTime = "";
            if (DBfahrzeugid != 0)
            {
                DataLayer.CreateDateBase();
                SqlCeCommand c = new SqlCeCommand("select Name, Ort, PLZ, Marke, Typ, PS, CreateTime from fahrzeug where id = @id", DataLayer.con);
                c.Parameters.Add("@id", DBfahrzeugid);
                using (SqlCeDataReader r = c.ExecuteReader())
                {
                    if (r.Read())
                    {
                        foreach (string f in fields)
                            fd.Values[f] = r[f].ToString();
                        fd.CreateTime = r["CreateTime"].ToString();
                    }
                }
            }
            NotifyList list = new NotifyList();
            foreach (string f in fields)
                list.Add(new PWNameValue(f, f, fd));
            list.Modified = false;
            Details = list;
            SelectedItemIndex = 0;
        }

        /// <summary>
        /// Stores an edited vehicle. A new one is inserted with its CreateTime and gets its id.
        /// </summary>
        public void Save()
        {
            if (fd == null || details == null || !details.Modified)
                return;
            DataLayer.CreateDateBase();
            SqlCeCommand c;
            if (DBfahrzeugid == 0)
            {
                fd.CreateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                c = new SqlCeCommand("insert into fahrzeug (Name, Ort, PLZ, Marke, Typ, PS, CreateTime) values (@Name, @Ort, @PLZ, @Marke, @Typ, @PS, @CreateTime)", DataLayer.con);
                c.Parameters.Add("@CreateTime", fd.CreateTime);
            }
            else
            {
                c = new SqlCeCommand("update fahrzeug set Name = @Name, Ort = @Ort, PLZ = @PLZ, Marke = @Marke, Typ = @Typ, PS = @PS where id = @id", DataLayer.con);
                c.Parameters.Add("@id", DBfahrzeugid);
            }
            c.Parameters.Add("@Name", fd.Name);
            c.Parameters.Add("@Ort", fd.Ort);
            c.Parameters.Add("@PLZ", fd.PLZ);
            c.Parameters.Add("@Marke", fd.Marke);
            c.Parameters.Add("@Typ", fd.Typ);
            int ps;
            c.Parameters.Add("@PS", int.TryParse(fd.PS, out ps) ? (object)ps : DBNull.Value);
            c.ExecuteNonQuery();
            if (DBfahrzeugid == 0)
                DBfahrzeugid = Convert.ToInt32(new SqlCeCommand("select @@identity", DataLayer.con).ExecuteScalar());
            details.Modified = false;
        }

        /// <summary>
        /// PS is stored as a number, so it must be empty or a whole number; otherwise its row is
        /// selected.
        /// </summary>
        public bool Validate()
        {
            int ps;
            if (string.IsNullOrEmpty(fd.PS) || int.TryParse(fd.PS, out ps))
                return true;
            SelectedItemIndex = Array.IndexOf(fields, "PS");
            return false;
        }

        /// <summary>The menu offers the stored runs of this vehicle.</summary>
        public override void Focus()
        {
            base.Focus();
            Form1.instance.Menu.MenuItems.Clear();
            MenuItem mi = new MenuItem();
            mi.Text = Language.GetString("Archiv");
            mi.Click += new EventHandler(miArchiv_Click);
            Form1.instance.Menu.MenuItems.Add(mi);
        }

        void miArchiv_Click(object sender, EventArgs e)
        {
            FahrzeugBrowser.pages.Switch(Pages.archivPage, Transition.SlideLeft);
        }

        public override void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter opens the selected row for editing. Handled is set before base runs,
                    // so the base list receives the key already marked as consumed.
                    template.Bind(SelectedItemIndex);
                    template.Focus();
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown( e );
        }

        public override void OnKeyPress( System.Windows.Forms.KeyPressEventArgs e )
        {
            switch (e.KeyChar)
            {
                // Ignored here because OnKeyDown already acts on Enter.
                case '\r':
                    //done
                    break;
                case '\t':
                    SelectNextItem();
                    break;
                default:
                    // Any other character goes to the bound detail row.
                    template.InsertKey(e);
                    break;
            }
            base.OnKeyPress( e );
        }

        public DetailTemplate DetailTemplate
        {
            get
            {
                // Null if Template is ever set to something other than a DetailTemplate.
                return this.Template as DetailTemplate;
            }
        }

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            this.DetailTemplate.Focus();
        }
    }
}
