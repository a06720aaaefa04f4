/*
 * Holds a typed DataSet named udf_image: thirteen typed tables with output names, volume length,
 * layer break, file and UID-mapping extents, an allocation log, named streams and compressed
 * files, plus four nested parent-child relations. The constructor runs InitClass between BeginInit
 * and EndInit. InitClass creates every table and adds it to Tables in a fixed order, and only then
 * builds the relations, because each relation joins columns of two tables that must already be in
 * the set. Each table class creates its columns in its own InitClass, and its typed Add...Row
 * method fills a new row through ItemArray in that same column order. Child-table Add methods copy
 * the parent's hidden auto-increment Id by column index, which is the only link the relations use.
 * Typed row classes cache their owning table and read columns through it, and the RowChangeEvent
 * classes only pair a typed row with a DataRowAction.
 */
namespace FileAllocator {
    
    public partial class udf_image : global::System.Data.DataSet {
        
        // The tables are those whose rows udf_image.Designer.cs holds and those that CAllocator fills. The
        // other row types are named only by the row events and belong to no table.
        
        private outputDataTable tableoutput;
        
        private volumeDataTable tablevolume;
        
        private layer_break_pointDataTable tablelayer_break_point;
        
        private Common_dataDataTable tableCommon_data;
        
        private physical_dir_structDataTable tablephysical_dir_struct;
        
        private fileDataTable tablefile;
        
        private file_extentDataTable tablefile_extent;
        
        private alloc_logDataTable tablealloc_log;
        
        private UID_mapping_dataDataTable tableUID_mapping_data;
        
        private UID_mapping_data_extentDataTable tableUID_mapping_data_extent;
        
        private named_streamsDataTable tablenamed_streams;
        
        private named_streamDataTable tablenamed_stream;
        
        private compressed_fileDataTable tablecompressed_file;
        
        /// <summary>
        /// These fields keep the four relations that InitClass adds to Relations. fileRow does not
        /// use them: it finds file_file_extent by name through its table's ChildRelations.
        /// </summary>
        private global::System.Data.DataRelation relationnamed_streams_named_stream;
        
        private global::System.Data.DataRelation relationUID_mapping_data_UID_mapping_data_extent;
        
        private global::System.Data.DataRelation relationphysical_dir_struct_file;
        
        private global::System.Data.DataRelation relationfile_file_extent;
        
        /// <summary>
        /// BeginInit marks the set as initializing while InitClass builds tables, columns and
        /// relations, and EndInit closes that state. Only after the constructor returns is the set
        /// ready for rows.
        /// </summary>
        public udf_image() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        /// <summary>
        /// Typed getters for the tables a caller fills or reads directly. alloc_log, named_streams,
        /// named_stream and compressed_file have no getter of their own here and are reached by
        /// name through Tables, for example Tables["alloc_log"].
        /// </summary>
        public outputDataTable output {
            get {
                return this.tableoutput;
            }
        }
        
        public volumeDataTable volume {
            get {
                return this.tablevolume;
            }
        }
        
        public layer_break_pointDataTable layer_break_point {
            get {
                return this.tablelayer_break_point;
            }
        }
        
        public Common_dataDataTable Common_data {
            get {
                return this.tableCommon_data;
            }
        }
        
        public physical_dir_structDataTable physical_dir_struct {
            get {
                return this.tablephysical_dir_struct;
            }
        }
        
        public fileDataTable file {
            get {
                return this.tablefile;
            }
        }
        
        public file_extentDataTable file_extent {
            get {
                return this.tablefile_extent;
            }
        }
        
        public UID_mapping_dataDataTable UID_mapping_data {
            get {
                return this.tableUID_mapping_data;
            }
        }
        
        public UID_mapping_data_extentDataTable UID_mapping_data_extent {
            get {
                return this.tableUID_mapping_data_extent;
            }
        }
        
        /// <summary>
        /// Order matters here. All thirteen tables are created and added before any relation,
        /// because a DataRelation is built from column objects of two tables, and Relations.Add
        /// requires both tables to already belong to this set.
        /// </summary>
        private void InitClass() {
            // DataSetName is the name of the root element when the set is written to or read from
            // XML.
            this.DataSetName = "udf_image";
            // With EnforceConstraints true, the primary keys declared in the table InitClass
            // methods are checked on every add. A row whose auto-increment Id was overwritten with
            // an Id already present throws ConstraintException instead of being stored.
            this.EnforceConstraints = true;
            this.tableoutput = new outputDataTable();
            // The order of these Add calls fixes each table's index in Tables. Code that reaches a
            // table by position instead of by name depends on this exact sequence.
            base.Tables.Add(this.tableoutput);
            this.tablevolume = new volumeDataTable();
            base.Tables.Add(this.tablevolume);
            this.tablelayer_break_point = new layer_break_pointDataTable();
            base.Tables.Add(this.tablelayer_break_point);
            this.tableCommon_data = new Common_dataDataTable();
            base.Tables.Add(this.tableCommon_data);
            this.tablephysical_dir_struct = new physical_dir_structDataTable();
            base.Tables.Add(this.tablephysical_dir_struct);
            this.tablefile = new fileDataTable();
            base.Tables.Add(this.tablefile);
            this.tablefile_extent = new file_extentDataTable();
            base.Tables.Add(this.tablefile_extent);
            this.tablealloc_log = new alloc_logDataTable();
            base.Tables.Add(this.tablealloc_log);
            this.tableUID_mapping_data = new UID_mapping_dataDataTable();
            base.Tables.Add(this.tableUID_mapping_data);
            this.tableUID_mapping_data_extent = new UID_mapping_data_extentDataTable();
            base.Tables.Add(this.tableUID_mapping_data_extent);
            this.tablenamed_streams = new named_streamsDataTable();
            base.Tables.Add(this.tablenamed_streams);
            this.tablenamed_stream = new named_streamDataTable();
            base.Tables.Add(this.tablenamed_stream);
            this.tablecompressed_file = new compressed_fileDataTable();
            base.Tables.Add(this.tablecompressed_file);
            // The final false means no ForeignKeyConstraint is created. A named_stream row whose
            // named_streams_Id matches no parent, or is null, is still accepted; the relation
            // serves only for navigation and nesting.
            this.relationnamed_streams_named_stream = new global::System.Data.DataRelation("named_streams_named_stream", new global::System.Data.DataColumn[] {
                            this.tablenamed_streams.named_streams_IdColumn}, new global::System.Data.DataColumn[] {
                            this.tablenamed_stream.named_streams_IdColumn}, false);
            // With Nested true, WriteXml places each named_stream element inside the element of
            // its named_streams parent, and ReadXml restores the hidden Id link from that nesting.
            this.relationnamed_streams_named_stream.Nested = true;
            base.Relations.Add(this.relationnamed_streams_named_stream);
            // Follows the same pattern as above: the child's hidden UID_mapping_data_Id points at
            // the parent's auto-increment key, with no foreign-key check.
            this.relationUID_mapping_data_UID_mapping_data_extent = new global::System.Data.DataRelation("UID_mapping_data_UID_mapping_data_extent", new global::System.Data.DataColumn[] {
                            this.tableUID_mapping_data.UID_mapping_data_IdColumn}, new global::System.Data.DataColumn[] {
                            this.tableUID_mapping_data_extent.UID_mapping_data_IdColumn}, false);
            this.relationUID_mapping_data_UID_mapping_data_extent.Nested = true;
            base.Relations.Add(this.relationUID_mapping_data_UID_mapping_data_extent);
            // Links each file row to its physical_dir_struct parent. AddfileRow supplies the child
            // key by copying the parent's column 0, which is physical_dir_struct_Id.
            this.relationphysical_dir_struct_file = new global::System.Data.DataRelation("physical_dir_struct_file", new global::System.Data.DataColumn[] {
                            this.tablephysical_dir_struct.physical_dir_struct_IdColumn}, new global::System.Data.DataColumn[] {
                            this.tablefile.physical_dir_struct_IdColumn}, false);
            this.relationphysical_dir_struct_file.Nested = true;
            base.Relations.Add(this.relationphysical_dir_struct_file);
            // fileRow.Getfile_extentRows looks this relation up by the exact name
            // file_file_extent. Renaming it here makes that lookup find no relation, so
            // GetChildRows would fail at run time.
            this.relationfile_file_extent = new global::System.Data.DataRelation("file_file_extent", new global::System.Data.DataColumn[] {
                            this.tablefile.file_IdColumn}, new global::System.Data.DataColumn[] {
                            this.tablefile_extent.file_IdColumn}, false);
            // Combined with the physical_dir_struct_file nesting, each file_extent element is
            // written inside its file element, which itself sits inside its physical_dir_struct
            // element. Extents therefore appear two levels below the directory structure.
            this.relationfile_file_extent.Nested = true;
            base.Relations.Add(this.relationfile_file_extent);
        }
        
        // The image files to write: IMAGE for one layer, IMAGE_0 and IMAGE_1 for two; the MDC_ names
        // are passed on as given.
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class outputDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// One string column per output name, created in this order in InitClass.
            /// AddoutputRow's ItemArray must list its six values in exactly the same order, or
            /// names land in the wrong columns.
            /// </summary>
            private global::System.Data.DataColumn columnIMAGE;
            
            private global::System.Data.DataColumn columnMDC_IMAGE;
            
            private global::System.Data.DataColumn columnIMAGE_0;
            
            private global::System.Data.DataColumn columnMDC_IMAGE_0;
            
            private global::System.Data.DataColumn columnIMAGE_1;
            
            private global::System.Data.DataColumn columnMDC_IMAGE_1;
            
            /// <summary>
            /// The base constructor gives the table its name, output, which is the key in Tables
            /// and the XML element name. InitClass then creates the columns.
            /// </summary>
            internal outputDataTable() : 
                    base("output") {
                this.InitClass();
            }
            
            /// <summary>
            /// Count and the indexer are typed shortcuts over Rows. An index outside 0 to Count-1
            /// throws from the underlying row collection, exactly as Rows[index] would.
            /// </summary>
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// The cast succeeds for every row of this table, because NewRowFromBuilder builds each
            /// row as an outputRow.
            /// </summary>
            public outputRow this[int index] {
                get {
                    return ((outputRow)(this.Rows[index]));
                }
            }
            
            internal global::System.Data.DataColumn IMAGEColumn {
                get {
                    return this.columnIMAGE;
                }
            }
            
            internal global::System.Data.DataColumn MDC_IMAGEColumn {
                get {
                    return this.columnMDC_IMAGE;
                }
            }
            
            internal global::System.Data.DataColumn IMAGE_0Column {
                get {
                    return this.columnIMAGE_0;
                }
            }
            
            internal global::System.Data.DataColumn MDC_IMAGE_0Column {
                get {
                    return this.columnMDC_IMAGE_0;
                }
            }
            
            internal global::System.Data.DataColumn IMAGE_1Column {
                get {
                    return this.columnIMAGE_1;
                }
            }
            
            internal global::System.Data.DataColumn MDC_IMAGE_1Column {
                get {
                    return this.columnMDC_IMAGE_1;
                }
            }
            
            /// <summary>
            /// Builds and appends one row. Every column disallows DBNull, so all six strings must
            /// be non-null. A null entry in ItemArray leaves that column at its DBNull default, and
            /// Rows.Add then throws NoNullAllowedException without adding the row.
            /// </summary>
            public outputRow AddoutputRow(string IMAGE, string MDC_IMAGE, string IMAGE_0, string MDC_IMAGE_0, string IMAGE_1, string MDC_IMAGE_1) {
                outputRow rowoutputRow = ((outputRow)(this.NewRow()));
                rowoutputRow.ItemArray = new object[] {
                            IMAGE,
                            MDC_IMAGE,
                            IMAGE_0,
                            MDC_IMAGE_0,
                            IMAGE_1,
                            MDC_IMAGE_1};
                this.Rows.Add(rowoutputRow);
                return rowoutputRow;
            }
            
            /// <summary>
            /// NewRow calls this override, so every row of this table is an outputRow. That is what
            /// lets AddoutputRow and the indexer cast without checks.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new outputRow(builder);
            }
            
            /// <summary>
            /// Reports outputRow as the row type. DataTable uses this when it builds row arrays for
            /// the table, so those arrays have outputRow elements.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(outputRow);
            }
            
            /// <summary>
            /// Attribute mapping writes each of the six names as an XML attribute of the output
            /// element rather than as a child element.
            /// </summary>
            private void InitClass() {
                this.columnIMAGE = new global::System.Data.DataColumn("IMAGE", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnIMAGE);
                this.columnMDC_IMAGE = new global::System.Data.DataColumn("MDC_IMAGE", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnMDC_IMAGE);
                this.columnIMAGE_0 = new global::System.Data.DataColumn("IMAGE_0", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnIMAGE_0);
                this.columnMDC_IMAGE_0 = new global::System.Data.DataColumn("MDC_IMAGE_0", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnMDC_IMAGE_0);
                this.columnIMAGE_1 = new global::System.Data.DataColumn("IMAGE_1", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnIMAGE_1);
                this.columnMDC_IMAGE_1 = new global::System.Data.DataColumn("MDC_IMAGE_1", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnMDC_IMAGE_1);
                // Making all six columns required is what turns a null argument to AddoutputRow
                // into an exception instead of a half-empty row.
                this.columnIMAGE.AllowDBNull = false;
                this.columnMDC_IMAGE.AllowDBNull = false;
                this.columnIMAGE_0.AllowDBNull = false;
                this.columnMDC_IMAGE_0.AllowDBNull = false;
                this.columnIMAGE_1.AllowDBNull = false;
                this.columnMDC_IMAGE_1.AllowDBNull = false;
            }
        }
        
        // The length of the whole volume in sectors of 2048 bytes, from LSN 0.
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class volumeDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// The one uint column of this table. Being unsigned, it cannot hold a negative length,
            /// and its largest value is 4294967295.
            /// </summary>
            private global::System.Data.DataColumn columnvolume_length;
            
            internal volumeDataTable() : 
                    base("volume") {
                this.InitClass();
            }
            
            /// <summary>
            /// The table has no key and no row limit, so Count reports however many lengths were
            /// added; nothing here stops a second row.
            /// </summary>
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public volumeRow this[int index] {
                get {
                    return ((volumeRow)(this.Rows[index]));
                }
            }
            
            internal global::System.Data.DataColumn volume_lengthColumn {
                get {
                    return this.columnvolume_length;
                }
            }
            
            /// <summary>
            /// The uint is boxed into ItemArray and stored as uint, matching the column type.
            /// volumeRow.volume_length later unboxes it with a cast to uint, which succeeds only
            /// because column and cast agree; a column of type int would make that cast throw
            /// InvalidCastException.
            /// </summary>
            public volumeRow AddvolumeRow(uint volume_length) {
                volumeRow rowvolumeRow = ((volumeRow)(this.NewRow()));
                rowvolumeRow.ItemArray = new object[] {
                            volume_length};
                this.Rows.Add(rowvolumeRow);
                return rowvolumeRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new volumeRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(volumeRow);
            }
            
            private void InitClass() {
                // Required column: a row without a length cannot be added.
                this.columnvolume_length = new global::System.Data.DataColumn("volume_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnvolume_length);
                this.columnvolume_length.AllowDBNull = false;
            }
        }
        
        // The LBN where layer 1 starts; no row on a single-layer volume.
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class layer_break_pointDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// The table's single uint column; it holds an LBN, whereas the volume table counts
            /// from LSN 0.
            /// </summary>
            private global::System.Data.DataColumn columnLBN;
            
            internal layer_break_pointDataTable() : 
                    base("layer_break_point") {
                this.InitClass();
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public layer_break_pointRow this[int index] {
                get {
                    return ((layer_break_pointRow)(this.Rows[index]));
                }
            }
            
            internal global::System.Data.DataColumn LBNColumn {
                get {
                    return this.columnLBN;
                }
            }
            
            /// <summary>
            /// Appends a row holding LBN. The table has no key, so calling this twice leaves two
            /// rows, and nothing here rejects the second one.
            /// </summary>
            public layer_break_pointRow Addlayer_break_pointRow(uint LBN) {
                layer_break_pointRow rowlayer_break_pointRow = ((layer_break_pointRow)(this.NewRow()));
                rowlayer_break_pointRow.ItemArray = new object[] {
                            LBN};
                this.Rows.Add(rowlayer_break_pointRow);
                return rowlayer_break_pointRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new layer_break_pointRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(layer_break_pointRow);
            }
            
            private void InitClass() {
                // LBN is a required uint, written as an attribute of the layer_break_point
                // element.
                this.columnLBN = new global::System.Data.DataColumn("LBN", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLBN);
                this.columnLBN.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class Common_dataDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// The only DateTime column in the set, and the only column mapped as an XML element.
            /// </summary>
            private global::System.Data.DataColumn columnCommon_date_time;
            
            internal Common_dataDataTable() : 
                    base("Common_data") {
                this.InitClass();
            }
            
            /// <summary>
            /// Unlike the output, volume and layer_break_point tables, this one has no Count or
            /// typed indexer. A reader goes through Rows[i] and casts the row to Common_dataRow.
            /// </summary>
            internal global::System.Data.DataColumn Common_date_timeColumn {
                get {
                    return this.columnCommon_date_time;
                }
            }
            
            /// <summary>
            /// The parameter is a non-nullable DateTime, so a row added through this method always
            /// holds a timestamp, even though the column itself would accept DBNull.
            /// </summary>
            public Common_dataRow AddCommon_dataRow(global::System.DateTime Common_date_time) {
                Common_dataRow rowCommon_dataRow = ((Common_dataRow)(this.NewRow()));
                rowCommon_dataRow.ItemArray = new object[] {
                            Common_date_time};
                this.Rows.Add(rowCommon_dataRow);
                return rowCommon_dataRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Common_dataRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(Common_dataRow);
            }
            
            private void InitClass() {
                // Element mapping writes the timestamp as a child element rather than an
                // attribute. AllowDBNull is left at its default of true, so rows added by other
                // means may hold DBNull here.
                this.columnCommon_date_time = new global::System.Data.DataColumn("Common_date_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCommon_date_time);
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class physical_dir_structDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// The table's only column is its hidden auto-increment key.
            /// </summary>
            private global::System.Data.DataColumn columnphysical_dir_struct_Id;
            
            internal physical_dir_structDataTable() : 
                    base("physical_dir_struct") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn physical_dir_struct_IdColumn {
                get {
                    return this.columnphysical_dir_struct_Id;
                }
            }
            
            /// <summary>
            /// The row has only its key, passed as null so that ItemArray keeps the generated
            /// AutoIncrement value. With the default seed 0 and step 1, the first row gets Id 0 and
            /// the second Id 1. The returned row is the parent that AddfileRow expects.
            /// </summary>
            public physical_dir_structRow Addphysical_dir_structRow() {
                physical_dir_structRow rowphysical_dir_structRow = ((physical_dir_structRow)(this.NewRow()));
                rowphysical_dir_structRow.ItemArray = new object[] {
                            null};
                this.Rows.Add(rowphysical_dir_structRow);
                return rowphysical_dir_structRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new physical_dir_structRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(physical_dir_structRow);
            }
            
            private void InitClass() {
                // Hidden mapping makes the Id an internal key for the nested relation, not an
                // attribute or child element of physical_dir_struct.
                this.columnphysical_dir_struct_Id = new global::System.Data.DataColumn("physical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnphysical_dir_struct_Id);
                // The true argument makes this unique constraint the table's primary key. Together
                // with AutoIncrement, every row gets a distinct, non-null Id.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnphysical_dir_struct_Id}, true));
                this.columnphysical_dir_struct_Id.AutoIncrement = true;
                this.columnphysical_dir_struct_Id.AllowDBNull = false;
                this.columnphysical_dir_struct_Id.Unique = true;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class fileDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// file_id and file_Id differ only in case but are separate columns. file_id is the
            /// caller's uint, written as an attribute. file_Id is the hidden auto-increment int key
            /// that file_extent rows refer to. Code that uses the column fields or ItemArray
            /// positions keeps the two apart; mixing them up links extents to the wrong key.
            /// </summary>
            private global::System.Data.DataColumn columnfile_id;
            
            private global::System.Data.DataColumn columnfile_path;
            
            private global::System.Data.DataColumn columnfile_Id;
            
            /// <summary>
            /// Holds the parent's physical_dir_struct_Id, copied in by AddfileRow. It is the child
            /// side of the physical_dir_struct_file relation.
            /// </summary>
            private global::System.Data.DataColumn columnphysical_dir_struct_Id;
            
            internal fileDataTable() : 
                    base("file") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn file_idColumn {
                get {
                    return this.columnfile_id;
                }
            }
            
            /// <summary>
            /// The column properties are internal: outside the assembly, values are read through
            /// the typed row getters, not by column object.
            /// </summary>
            internal global::System.Data.DataColumn file_pathColumn {
                get {
                    return this.columnfile_path;
                }
            }
            
            internal global::System.Data.DataColumn file_IdColumn {
                get {
                    return this.columnfile_Id;
                }
            }
            
            internal global::System.Data.DataColumn physical_dir_struct_IdColumn {
                get {
                    return this.columnphysical_dir_struct_Id;
                }
            }
            
            /// <summary>
            /// ItemArray order is file_id, file_path, file_Id, physical_dir_struct_Id. file_Id is
            /// passed as null so the auto-increment value stays, and the parent's column 0 is its
            /// physical_dir_struct_Id. A null parent throws NullReferenceException at that index
            /// before the row is added. A null file_path makes Rows.Add throw
            /// NoNullAllowedException.
            /// </summary>
            public fileRow AddfileRow(uint file_id, string file_path, physical_dir_structRow parentphysical_dir_structRowByphysical_dir_struct_file) {
                fileRow rowfileRow = ((fileRow)(this.NewRow()));
                rowfileRow.ItemArray = new object[] {
                            file_id,
                            file_path,
                            null,
                            parentphysical_dir_structRowByphysical_dir_struct_file[0]};
                this.Rows.Add(rowfileRow);
                return rowfileRow;
            }
            
            /// <summary>
            /// Makes every row of this table a fileRow, so AddfileRow's cast and fileRow's own
            /// table cache both hold.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new fileRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(fileRow);
            }
            
            private void InitClass() {
                this.columnfile_id = new global::System.Data.DataColumn("file_id", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnfile_id);
                this.columnfile_path = new global::System.Data.DataColumn("file_path", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnfile_path);
                this.columnfile_Id = new global::System.Data.DataColumn("file_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnfile_Id);
                this.columnphysical_dir_struct_Id = new global::System.Data.DataColumn("physical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnphysical_dir_struct_Id);
                // The primary key is on the hidden file_Id, not on the caller's file_id. Two rows
                // with the same file_id are therefore both accepted; each gets its own file_Id.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnfile_Id}, true));
                this.columnfile_Id.AutoIncrement = true;
                this.columnfile_Id.AllowDBNull = false;
                this.columnfile_Id.Unique = true;
                // file_id and file_path are required. physical_dir_struct_Id keeps its default of
                // allowing DBNull, so a file row without a directory parent is still valid.
                this.columnfile_id.AllowDBNull = false;
                this.columnfile_path.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class file_extentDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// LBN and extent_length are uint columns. Each file_extent row is one extent of the
            /// file whose file_Id it holds.
            /// </summary>
            private global::System.Data.DataColumn columnLBN;
            
            private global::System.Data.DataColumn columnextent_length;
            
            private global::System.Data.DataColumn columnfile_Id;
            
            internal file_extentDataTable() : 
                    base("file_extent") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn LBNColumn {
                get {
                    return this.columnLBN;
                }
            }
            
            internal global::System.Data.DataColumn extent_lengthColumn {
                get {
                    return this.columnextent_length;
                }
            }
            
            internal global::System.Data.DataColumn file_IdColumn {
                get {
                    return this.columnfile_Id;
                }
            }
            
            /// <summary>
            /// Column 2 of the parent is file_Id, which comes after file_id and file_path. Each
            /// extent is therefore keyed to the parent's hidden auto-increment Id, not to its
            /// caller-supplied file_id. For example, the first file added to an empty table has
            /// file_Id 0, and every extent added with that parent stores 0. A null parent throws
            /// NullReferenceException at the index.
            /// </summary>
            public file_extentRow Addfile_extentRow(uint LBN, uint extent_length, fileRow parentfileRowByfile_file_extent) {
                file_extentRow rowfile_extentRow = ((file_extentRow)(this.NewRow()));
                rowfile_extentRow.ItemArray = new object[] {
                            LBN,
                            extent_length,
                            parentfileRowByfile_file_extent[2]};
                this.Rows.Add(rowfile_extentRow);
                return rowfile_extentRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new file_extentRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(file_extentRow);
            }
            
            /// <summary>
            /// Only LBN and extent_length are marked required. The table has no key of its own, so
            /// duplicate extents for one file are kept.
            /// </summary>
            private void InitClass() {
                this.columnLBN = new global::System.Data.DataColumn("LBN", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLBN);
                this.columnextent_length = new global::System.Data.DataColumn("extent_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnextent_length);
                this.columnfile_Id = new global::System.Data.DataColumn("file_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnfile_Id);
                this.columnLBN.AllowDBNull = false;
                this.columnextent_length.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class alloc_logDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Three required uint lengths, written as attributes of the alloc_log element.
            /// </summary>
            private global::System.Data.DataColumn columnlogical_volume_length;
            
            private global::System.Data.DataColumn columnmetadata_file_length;
            
            private global::System.Data.DataColumn columnunallocated_space_bitmap_length;
            
            internal alloc_logDataTable() : 
                    base("alloc_log") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn logical_volume_lengthColumn {
                get {
                    return this.columnlogical_volume_length;
                }
            }
            
            internal global::System.Data.DataColumn metadata_file_lengthColumn {
                get {
                    return this.columnmetadata_file_length;
                }
            }
            
            internal global::System.Data.DataColumn unallocated_space_bitmap_lengthColumn {
                get {
                    return this.columnunallocated_space_bitmap_length;
                }
            }
            
            /// <summary>
            /// The table has no typed Add method, Count or indexer. Rows are created with NewRow,
            /// which returns an alloc_logRow through this override, then filled and added through
            /// Rows.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new alloc_logRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(alloc_logRow);
            }
            
            /// <summary>
            /// All three columns are required. A row missing any of the lengths is refused by
            /// Rows.Add with NoNullAllowedException.
            /// </summary>
            private void InitClass() {
                this.columnlogical_volume_length = new global::System.Data.DataColumn("logical_volume_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnlogical_volume_length);
                this.columnmetadata_file_length = new global::System.Data.DataColumn("metadata_file_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnmetadata_file_length);
                this.columnunallocated_space_bitmap_length = new global::System.Data.DataColumn("unallocated_space_bitmap_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnunallocated_space_bitmap_length);
                this.columnlogical_volume_length.AllowDBNull = false;
                this.columnmetadata_file_length.AllowDBNull = false;
                this.columnunallocated_space_bitmap_length.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_dataDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// A hidden auto-increment key and nothing else; the table only groups
            /// UID_mapping_data_extent rows under a parent.
            /// </summary>
            private global::System.Data.DataColumn columnUID_mapping_data_Id;
            
            internal UID_mapping_dataDataTable() : 
                    base("UID_mapping_data") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn UID_mapping_data_IdColumn {
                get {
                    return this.columnUID_mapping_data_Id;
                }
            }
            
            /// <summary>
            /// The row is added with only its key, which AutoIncrement fills: the first row gets Id
            /// 0, the next 1. Pass the returned row to AddUID_mapping_data_extentRow to attach
            /// extents to it.
            /// </summary>
            public UID_mapping_dataRow AddUID_mapping_dataRow() {
                UID_mapping_dataRow rowUID_mapping_dataRow = ((UID_mapping_dataRow)(this.NewRow()));
                rowUID_mapping_dataRow.ItemArray = new object[] {
                            null};
                this.Rows.Add(rowUID_mapping_dataRow);
                return rowUID_mapping_dataRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UID_mapping_dataRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UID_mapping_dataRow);
            }
            
            private void InitClass() {
                this.columnUID_mapping_data_Id = new global::System.Data.DataColumn("UID_mapping_data_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnUID_mapping_data_Id);
                // Primary key on the hidden Id, built the same way as in physical_dir_struct and
                // file.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnUID_mapping_data_Id}, true));
                this.columnUID_mapping_data_Id.AutoIncrement = true;
                this.columnUID_mapping_data_Id.AllowDBNull = false;
                this.columnUID_mapping_data_Id.Unique = true;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_data_extentDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Same column layout as file_extent, except that the parent key is
            /// UID_mapping_data_Id.
            /// </summary>
            private global::System.Data.DataColumn columnLBN;
            
            private global::System.Data.DataColumn columnextent_length;
            
            private global::System.Data.DataColumn columnUID_mapping_data_Id;
            
            internal UID_mapping_data_extentDataTable() : 
                    base("UID_mapping_data_extent") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn LBNColumn {
                get {
                    return this.columnLBN;
                }
            }
            
            internal global::System.Data.DataColumn extent_lengthColumn {
                get {
                    return this.columnextent_length;
                }
            }
            
            internal global::System.Data.DataColumn UID_mapping_data_IdColumn {
                get {
                    return this.columnUID_mapping_data_Id;
                }
            }
            
            /// <summary>
            /// Column 0 of the parent is UID_mapping_data_Id, so the extent row is linked to that
            /// auto-increment key. For example, if two parents were added in order, extents added
            /// with the second one store Id 1. A null parent throws NullReferenceException at the
            /// index.
            /// </summary>
            public UID_mapping_data_extentRow AddUID_mapping_data_extentRow(uint LBN, uint extent_length, UID_mapping_dataRow parentUID_mapping_dataRowByUID_mapping_data_UID_mapping_data_extent) {
                UID_mapping_data_extentRow rowUID_mapping_data_extentRow = ((UID_mapping_data_extentRow)(this.NewRow()));
                rowUID_mapping_data_extentRow.ItemArray = new object[] {
                            LBN,
                            extent_length,
                            parentUID_mapping_dataRowByUID_mapping_data_UID_mapping_data_extent[0]};
                this.Rows.Add(rowUID_mapping_data_extentRow);
                return rowUID_mapping_data_extentRow;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UID_mapping_data_extentRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UID_mapping_data_extentRow);
            }
            
            private void InitClass() {
                this.columnLBN = new global::System.Data.DataColumn("LBN", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLBN);
                this.columnextent_length = new global::System.Data.DataColumn("extent_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnextent_length);
                this.columnUID_mapping_data_Id = new global::System.Data.DataColumn("UID_mapping_data_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnUID_mapping_data_Id);
                // LBN and extent_length are required. The parent Id column stays nullable, and the
                // relation has no foreign-key constraint.
                this.columnLBN.AllowDBNull = false;
                this.columnextent_length.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamsDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Holds only its hidden primary key. Its rows are the containers under which
            /// named_stream rows are nested in XML.
            /// </summary>
            private global::System.Data.DataColumn columnnamed_streams_Id;
            
            internal named_streamsDataTable() : 
                    base("named_streams") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn named_streams_IdColumn {
                get {
                    return this.columnnamed_streams_Id;
                }
            }
            
            /// <summary>
            /// The table has no Add method; rows come from NewRow and Rows.Add, and the
            /// AutoIncrement key fills itself.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new named_streamsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(named_streamsRow);
            }
            
            private void InitClass() {
                this.columnnamed_streams_Id = new global::System.Data.DataColumn("named_streams_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnnamed_streams_Id);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnnamed_streams_Id}, true));
                this.columnnamed_streams_Id.AutoIncrement = true;
                this.columnnamed_streams_Id.AllowDBNull = false;
                this.columnnamed_streams_Id.Unique = true;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Five visible columns, each written as an attribute, followed by the hidden key of
            /// the named_streams parent.
            /// </summary>
            private global::System.Data.DataColumn columnfile_id;
            
            private global::System.Data.DataColumn columnfile_name;
            
            private global::System.Data.DataColumn columnfile_path;
            
            private global::System.Data.DataColumn columnLBN;
            
            private global::System.Data.DataColumn columnextent_length;
            
            private global::System.Data.DataColumn columnnamed_streams_Id;
            
            internal named_streamDataTable() : 
                    base("named_stream") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn file_idColumn {
                get {
                    return this.columnfile_id;
                }
            }
            
            internal global::System.Data.DataColumn file_nameColumn {
                get {
                    return this.columnfile_name;
                }
            }
            
            internal global::System.Data.DataColumn file_pathColumn {
                get {
                    return this.columnfile_path;
                }
            }
            
            internal global::System.Data.DataColumn LBNColumn {
                get {
                    return this.columnLBN;
                }
            }
            
            internal global::System.Data.DataColumn extent_lengthColumn {
                get {
                    return this.columnextent_length;
                }
            }
            
            internal global::System.Data.DataColumn named_streams_IdColumn {
                get {
                    return this.columnnamed_streams_Id;
                }
            }
            
            /// <summary>
            /// No typed Add method exists for this table. A new row must be filled column by column
            /// and given its parent's named_streams_Id before it is added, or it stays unlinked.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new named_streamRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(named_streamRow);
            }
            
            /// <summary>
            /// Columns are created in the order file_id, file_name, file_path, LBN, extent_length,
            /// named_streams_Id. Any ItemArray used on this table must follow that order.
            /// </summary>
            private void InitClass() {
                this.columnfile_id = new global::System.Data.DataColumn("file_id", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnfile_id);
                this.columnfile_name = new global::System.Data.DataColumn("file_name", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnfile_name);
                this.columnfile_path = new global::System.Data.DataColumn("file_path", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnfile_path);
                this.columnLBN = new global::System.Data.DataColumn("LBN", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLBN);
                this.columnextent_length = new global::System.Data.DataColumn("extent_length", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnextent_length);
                this.columnnamed_streams_Id = new global::System.Data.DataColumn("named_streams_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnnamed_streams_Id);
                // All five visible columns are required. named_streams_Id may be null, in which
                // case the row has no parent in the nested relation.
                this.columnfile_id.AllowDBNull = false;
                this.columnfile_name.AllowDBNull = false;
                this.columnfile_path.AllowDBNull = false;
                this.columnLBN.AllowDBNull = false;
                this.columnextent_length.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class compressed_fileDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// LSNss and LSNse are uint columns and original_file_name a string, all three written
            /// as attributes.
            /// </summary>
            private global::System.Data.DataColumn columnLSNss;
            
            private global::System.Data.DataColumn columnLSNse;
            
            private global::System.Data.DataColumn columnoriginal_file_name;
            
            internal compressed_fileDataTable() : 
                    base("compressed_file") {
                this.InitClass();
            }
            
            internal global::System.Data.DataColumn LSNssColumn {
                get {
                    return this.columnLSNss;
                }
            }
            
            internal global::System.Data.DataColumn LSNseColumn {
                get {
                    return this.columnLSNse;
                }
            }
            
            internal global::System.Data.DataColumn original_file_nameColumn {
                get {
                    return this.columnoriginal_file_name;
                }
            }
            
            /// <summary>
            /// With no typed Add method, rows are made through NewRow, which returns a
            /// compressed_fileRow by way of this override.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new compressed_fileRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(compressed_fileRow);
            }
            
            /// <summary>
            /// Every column is required, and the table has no key, so duplicate rows are accepted.
            /// </summary>
            private void InitClass() {
                this.columnLSNss = new global::System.Data.DataColumn("LSNss", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLSNss);
                this.columnLSNse = new global::System.Data.DataColumn("LSNse", typeof(uint), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnLSNse);
                this.columnoriginal_file_name = new global::System.Data.DataColumn("original_file_name", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnoriginal_file_name);
                this.columnLSNss.AllowDBNull = false;
                this.columnLSNse.AllowDBNull = false;
                this.columnoriginal_file_name.AllowDBNull = false;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class outputRow : global::System.Data.DataRow {
            /// <summary>
            /// The table is cast and cached once, when the row is built. A row's Table never
            /// changes, so the cache stays valid and each getter avoids repeating the cast.
            /// </summary>
            private outputDataTable tableoutput;
            
            internal outputRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableoutput = ((outputDataTable)(this.Table));
            }
            
            /// <summary>
            /// The getters are read-only; values go in through AddoutputRow or the untyped DataRow
            /// indexer. On a row taken from NewRow but not yet filled, a column still holding
            /// DBNull makes the string cast throw InvalidCastException.
            /// </summary>
            public string IMAGE {
                get {
                    return ((string)(this[this.tableoutput.IMAGEColumn]));
                }
            }
            
            public string MDC_IMAGE {
                get {
                    return ((string)(this[this.tableoutput.MDC_IMAGEColumn]));
                }
            }
            
            public string IMAGE_0 {
                get {
                    return ((string)(this[this.tableoutput.IMAGE_0Column]));
                }
            }
            
            public string MDC_IMAGE_0 {
                get {
                    return ((string)(this[this.tableoutput.MDC_IMAGE_0Column]));
                }
            }
            
            public string IMAGE_1 {
                get {
                    return ((string)(this[this.tableoutput.IMAGE_1Column]));
                }
            }
            
            public string MDC_IMAGE_1 {
                get {
                    return ((string)(this[this.tableoutput.MDC_IMAGE_1Column]));
                }
            }
        }
        
        /// <summary>
        /// Has no fields or typed accessors. Any values would be read only through the untyped
        /// DataRow indexer.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class File_attributesRow : global::System.Data.DataRow {
            internal File_attributesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Carries only the DataRowBuilder constructor; directoryRowChangeEvent refers to this
        /// type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class directoryRow : global::System.Data.DataRow {
            internal directoryRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Same shape as directoryRow: a constructor and no accessors. file_entryRowChangeEvent
        /// refers to this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class file_entryRow : global::System.Data.DataRow {
            internal file_entryRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; identifierRowChangeEvent refers to this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class identifierRow : global::System.Data.DataRow {
            internal identifierRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class layer_break_pointRow : global::System.Data.DataRow {
            /// <summary>
            /// The cached table is what lets LBN reach LBNColumn directly.
            /// </summary>
            private layer_break_pointDataTable tablelayer_break_point;
            
            internal layer_break_pointRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablelayer_break_point = ((layer_break_pointDataTable)(this.Table));
            }
            
            /// <summary>
            /// Unboxes the stored uint. The cast throws InvalidCastException only if the value is
            /// DBNull, which an added row cannot hold because LBN is required.
            /// </summary>
            public uint LBN {
                get {
                    return ((uint)(this[this.tablelayer_break_point.LBNColumn]));
                }
            }
        }
        
        /// <summary>
        /// Constructor only; logical_dir_structRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class logical_dir_structRow : global::System.Data.DataRow {
            internal logical_dir_structRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; metadataRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadataRow : global::System.Data.DataRow {
            internal metadataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; metadata_extentRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadata_extentRow : global::System.Data.DataRow {
            internal metadata_extentRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; metadata_mirrorRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadata_mirrorRow : global::System.Data.DataRow {
            internal metadata_mirrorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; metadata_mirror_extentRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadata_mirror_extentRow : global::System.Data.DataRow {
            internal metadata_mirror_extentRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; partitionRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class partitionRow : global::System.Data.DataRow {
            internal partitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Has no typed accessor for its key. AddfileRow reads the key as this[0], which is the
        /// hidden physical_dir_struct_Id column.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class physical_dir_structRow : global::System.Data.DataRow {
            internal physical_dir_structRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Constructor only; unallocated_space_bitmapRowChangeEvent carries this type.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class unallocated_space_bitmapRow : global::System.Data.DataRow {
            internal unallocated_space_bitmapRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class volumeRow : global::System.Data.DataRow {
            /// <summary>
            /// Cached from Table in the constructor, like the other typed rows.
            /// </summary>
            private volumeDataTable tablevolume;
            
            internal volumeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablevolume = ((volumeDataTable)(this.Table));
            }
            
            /// <summary>
            /// Returns the stored length as uint. The column is required, so on an added row the
            /// cast does not meet DBNull.
            /// </summary>
            public uint volume_length {
                get {
                    return ((uint)(this[this.tablevolume.volume_lengthColumn]));
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class fileRow : global::System.Data.DataRow {
            /// <summary>
            /// Cached so that file_id and file_path reach their columns without casting Table each
            /// time.
            /// </summary>
            private fileDataTable tablefile;
            
            internal fileRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablefile = ((fileDataTable)(this.Table));
            }
            
            /// <summary>
            /// Returns the caller's file_id, not the hidden file_Id that extents are linked by.
            /// </summary>
            public uint file_id {
                get {
                    return ((uint)(this[this.tablefile.file_idColumn]));
                }
            }
            
            public string file_path {
                get {
                    return ((string)(this[this.tablefile.file_pathColumn]));
                }
            }
            
            /// <summary>
            /// Looks up the relation by name on this row's table and returns the file_extent rows
            /// whose file_Id equals this row's file_Id. The cast holds because file_extentDataTable
            /// reports file_extentRow as its row type, so DataTable builds the array with that
            /// element type. A file with no extents gives an empty array, not null.
            /// </summary>
            public file_extentRow[] Getfile_extentRows() {
                return ((file_extentRow[])(this.GetChildRows(this.Table.ChildRelations["file_file_extent"])));
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class file_extentRow : global::System.Data.DataRow {
            /// <summary>
            /// Cached owning table; it gives LBN and extent_length direct access to their columns.
            /// </summary>
            private file_extentDataTable tablefile_extent;
            
            internal file_extentRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablefile_extent = ((file_extentDataTable)(this.Table));
            }
            
            /// <summary>
            /// Both getters unbox required uint columns. Neither exposes the hidden file_Id; the
            /// owning file is reached through the relation, not from here.
            /// </summary>
            public uint LBN {
                get {
                    return ((uint)(this[this.tablefile_extent.LBNColumn]));
                }
            }
            
            public uint extent_length {
                get {
                    return ((uint)(this[this.tablefile_extent.extent_lengthColumn]));
                }
            }
        }
        
        /// <summary>
        /// An immutable pair: the row and the DataRowAction applied to it. Both are fixed in the
        /// constructor and exposed read-only.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class File_attributesRowChangeEvent : global::System.EventArgs {
            private File_attributesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public File_attributesRowChangeEvent(File_attributesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public File_attributesRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pattern for directoryRow: it stores the row and action as given, with no checks, so
        /// either may be null or any DataRowAction value.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class directoryRowChangeEvent : global::System.EventArgs {
            private directoryRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public directoryRowChangeEvent(directoryRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public directoryRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Carries a fileRow, the same typed row that AddfileRow returns, together with the action
        /// taken on it.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class fileRowChangeEvent : global::System.EventArgs {
            private fileRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public fileRowChangeEvent(fileRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public fileRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for file_entryRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class file_entryRowChangeEvent : global::System.EventArgs {
            private file_entryRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public file_entryRowChangeEvent(file_entryRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public file_entryRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Pairs a file_extentRow with its action. The row's LBN and extent_length remain readable
        /// through Row as long as the row holds values.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class file_extentRowChangeEvent : global::System.EventArgs {
            private file_extentRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public file_extentRowChangeEvent(file_extentRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public file_extentRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for identifierRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class identifierRowChangeEvent : global::System.EventArgs {
            private identifierRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public identifierRowChangeEvent(identifierRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public identifierRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Pairs a layer_break_pointRow with its action; Row.LBN gives the break LBN.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class layer_break_pointRowChangeEvent : global::System.EventArgs {
            private layer_break_pointRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public layer_break_pointRowChangeEvent(layer_break_pointRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public layer_break_pointRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for logical_dir_structRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class logical_dir_structRowChangeEvent : global::System.EventArgs {
            private logical_dir_structRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public logical_dir_structRowChangeEvent(logical_dir_structRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public logical_dir_structRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for metadataRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadataRowChangeEvent : global::System.EventArgs {
            private metadataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public metadataRowChangeEvent(metadataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public metadataRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for metadata_extentRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadata_extentRowChangeEvent : global::System.EventArgs {
            private metadata_extentRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public metadata_extentRowChangeEvent(metadata_extentRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public metadata_extentRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for metadata_mirrorRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class metadata_mirrorRowChangeEvent : global::System.EventArgs {
            private metadata_mirrorRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public metadata_mirrorRowChangeEvent(metadata_mirrorRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public metadata_mirrorRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for partitionRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class partitionRowChangeEvent : global::System.EventArgs {
            private partitionRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public partitionRowChangeEvent(partitionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public partitionRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Pairs a physical_dir_structRow with its action. That row has no typed accessors, so its
        /// key is read as Row[0].
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class physical_dir_structRowChangeEvent : global::System.EventArgs {
            private physical_dir_structRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public physical_dir_structRowChangeEvent(physical_dir_structRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public physical_dir_structRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Same pair shape, for unallocated_space_bitmapRow.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class unallocated_space_bitmapRowChangeEvent : global::System.EventArgs {
            private unallocated_space_bitmapRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public unallocated_space_bitmapRowChangeEvent(unallocated_space_bitmapRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public unallocated_space_bitmapRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Pairs a volumeRow with its action; Row.volume_length gives the length.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class volumeRowChangeEvent : global::System.EventArgs {
            private volumeRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public volumeRowChangeEvent(volumeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public volumeRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public partial class metadata_mirror_extentRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Stores the row and the action passed to the constructor. In this declaration the row
            /// is exposed through Row.
            /// </summary>
            private metadata_mirror_extentRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public metadata_mirror_extentRowChangeEvent(metadata_mirror_extentRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public metadata_mirror_extentRow Row {
                get {
                    return this.eventRow;
                }
            }
        }
    }
}
