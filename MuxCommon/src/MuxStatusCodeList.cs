/*
 * Holds status-code strings in a typed DataSet with a single table, MuxStatusCodeStrings, whose
 * four string columns are read through typed row properties. The constructor creates the table and
 * adds it to Tables, so the property and the DataSet's own table collection refer to the same
 * object. The table overrides GetRowType and NewRowFromBuilder so that rows it creates are
 * MuxStatusCodeStringsRow instances, which the indexer's cast relies on.
 */
namespace MuxCommon {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MuxStatusCodeList : global::System.Data.DataSet {
        
        private MuxStatusCodeStringsDataTable tableMuxStatusCodeStrings;
        
        public MuxStatusCodeList() {
            this.DataSetName = "MuxStatusCodeList";
            this.tableMuxStatusCodeStrings = new MuxStatusCodeStringsDataTable();
            base.Tables.Add(this.tableMuxStatusCodeStrings);
        }
        
        public MuxStatusCodeStringsDataTable MuxStatusCodeStrings {
            get {
                return this.tableMuxStatusCodeStrings;
            }
        }
        
        public partial class MuxStatusCodeStringsDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Internal, so only the DataSet constructor creates it; the column names added here
            /// must match the strings the row properties index by.
            /// </summary>
            internal MuxStatusCodeStringsDataTable() {
                this.TableName = "MuxStatusCodeStrings";
                this.Columns.Add("MuxStatusCodeName", typeof(string));
                this.Columns.Add("StatusString", typeof(string));
                this.Columns.Add("Template1", typeof(string));
                this.Columns.Add("Template2", typeof(string));
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Casts the row at the given position; an index outside 0 to Count - 1 throws from the
            /// Rows collection.
            /// </summary>
            public MuxStatusCodeStringsRow this[int index] {
                get {
                    return ((MuxStatusCodeStringsRow)(this.Rows[index]));
                }
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MuxStatusCodeStringsRow);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MuxStatusCodeStringsRow(builder);
            }
        }
        
        public partial class MuxStatusCodeStringsRow : global::System.Data.DataRow {
            
            internal MuxStatusCodeStringsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// This column has no Is...Null helper, so a DBNull value here makes the string cast
            /// throw InvalidCastException.
            /// </summary>
            public string MuxStatusCodeName {
                get {
                    return ((string)(this["MuxStatusCodeName"]));
                }
            }
            
            /// <summary>
            /// Call the matching Is...Null method before reading this or a template property,
            /// because a DBNull cell cannot be cast to string and throws.
            /// </summary>
            public string StatusString {
                get {
                    return ((string)(this["StatusString"]));
                }
            }
            
            public string Template1 {
                get {
                    return ((string)(this["Template1"]));
                }
            }
            
            public string Template2 {
                get {
                    return ((string)(this["Template2"]));
                }
            }
            
            public bool IsStatusStringNull() {
                return this.IsNull("StatusString");
            }
            
            public bool IsTemplate1Null() {
                return this.IsNull("Template1");
            }
            
            public bool IsTemplate2Null() {
                return this.IsNull("Template2");
            }
        }
    }
}
