namespace FileAllocator {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class udf_image : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataRow class corresponding to the 
        ///parent row of the relation 'named_streams_named_stream'.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamsRow : global::System.Data.DataRow {
            private named_streamsDataTable tablenamed_streams;
            
            internal named_streamsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablenamed_streams = ((named_streamsDataTable)(this.Table));
            }

            public named_streamRow[] Getnamed_streamRows() {
                return ((named_streamRow[])(this.GetChildRows(this.Table.ChildRelations["named_streams_named_stream"])));
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamsRowChangeEvent : global::System.EventArgs {
            private named_streamsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public named_streamsRowChangeEvent(named_streamsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public named_streamsRow Row {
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
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamRow : global::System.Data.DataRow {
            private named_streamDataTable tablenamed_stream;
            
            internal named_streamRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablenamed_stream = ((named_streamDataTable)(this.Table));
            }
            
            public uint file_id {
                set {
                    this[this.tablenamed_stream.file_idColumn] = value;
                }
            }
            
            public string file_name {
                get {
                    return ((string)(this[this.tablenamed_stream.file_nameColumn]));
                }
                set {
                    this[this.tablenamed_stream.file_nameColumn] = value;
                }
            }
            
            public string file_path {
                get {
                    return ((string)(this[this.tablenamed_stream.file_pathColumn]));
                }
                set {
                    this[this.tablenamed_stream.file_pathColumn] = value;
                }
            }
            
            public uint LBN {
                set {
                    this[this.tablenamed_stream.LBNColumn] = value;
                }
            }
            
            public uint extent_length {
                set {
                    this[this.tablenamed_stream.extent_lengthColumn] = value;
                }
            }
            
            public named_streamsRow named_streamsRow {
                get {
                    return ((named_streamsRow)(this.GetParentRow(this.Table.ParentRelations["named_streams_named_stream"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["named_streams_named_stream"]);
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class named_streamRowChangeEvent : global::System.EventArgs {
            private named_streamRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public named_streamRowChangeEvent(named_streamRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public named_streamRow Row {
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
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class compressed_fileRow : global::System.Data.DataRow {
            private compressed_fileDataTable tablecompressed_file;
            
            internal compressed_fileRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablecompressed_file = ((compressed_fileDataTable)(this.Table));
            }
            
            public uint LSNss {
                set {
                    this[this.tablecompressed_file.LSNssColumn] = value;
                }
            }
            
            public uint LSNse {
                set {
                    this[this.tablecompressed_file.LSNseColumn] = value;
                }
            }
            
            public string original_file_name {
                get {
                    return ((string)(this[this.tablecompressed_file.original_file_nameColumn]));
                }
                set {
                    this[this.tablecompressed_file.original_file_nameColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class compressed_fileRowChangeEvent : global::System.EventArgs {
            private compressed_fileRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public compressed_fileRowChangeEvent(compressed_fileRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public compressed_fileRow Row {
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
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class outputRowChangeEvent : global::System.EventArgs {
            private outputRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public outputRowChangeEvent(outputRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public outputRow Row {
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
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class alloc_logRow : global::System.Data.DataRow {
            private alloc_logDataTable tablealloc_log;
            
            internal alloc_logRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablealloc_log = ((alloc_logDataTable)(this.Table));
            }
            
            public uint logical_volume_length {
                set {
                    this[this.tablealloc_log.logical_volume_lengthColumn] = value;
                }
            }
            
            public uint metadata_file_length {
                set {
                    this[this.tablealloc_log.metadata_file_lengthColumn] = value;
                }
            }
            
            public uint unallocated_space_bitmap_length {
                set {
                    this[this.tablealloc_log.unallocated_space_bitmap_lengthColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class alloc_logRowChangeEvent : global::System.EventArgs {
            private alloc_logRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public alloc_logRowChangeEvent(alloc_logRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public alloc_logRow Row {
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
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class Common_dataRow : global::System.Data.DataRow {
            private Common_dataDataTable tableCommon_data;
            
            internal Common_dataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCommon_data = ((Common_dataDataTable)(this.Table));
            }
            
            public global::System.DateTime Common_date_time {
                set {
                    this[this.tableCommon_data.Common_date_timeColumn] = value;
                }
            }
            
            public bool IsCommon_date_timeNull() {
                return this.IsNull(this.tableCommon_data.Common_date_timeColumn);
            }
            
            public void SetCommon_date_timeNull() {
                this[this.tableCommon_data.Common_date_timeColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class Common_dataRowChangeEvent : global::System.EventArgs {
            private Common_dataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public Common_dataRowChangeEvent(Common_dataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public Common_dataRow Row {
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
        ///Represents the strongly named DataRow class corresponding to the 
        ///parent row of the relation 'UID_mapping_data_UID_mapping_data_extent'.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_dataRow : global::System.Data.DataRow {
            private UID_mapping_dataDataTable tableUID_mapping_data;
            
            internal UID_mapping_dataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUID_mapping_data = ((UID_mapping_dataDataTable)(this.Table));
            }

            public UID_mapping_data_extentRow[] GetUID_mapping_data_extentRows() {
                return ((UID_mapping_data_extentRow[])(this.GetChildRows(this.Table.ChildRelations["UID_mapping_data_UID_mapping_data_extent"])));
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_dataRowChangeEvent : global::System.EventArgs {
            private UID_mapping_dataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public UID_mapping_dataRowChangeEvent(UID_mapping_dataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public UID_mapping_dataRow Row {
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
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_data_extentRow : global::System.Data.DataRow {
            private UID_mapping_data_extentDataTable tableUID_mapping_data_extent;
            
            internal UID_mapping_data_extentRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUID_mapping_data_extent = ((UID_mapping_data_extentDataTable)(this.Table));
            }
            
            public uint LBN {
                set {
                    this[this.tableUID_mapping_data_extent.LBNColumn] = value;
                }
            }
            
            public uint extent_length {
                set {
                    this[this.tableUID_mapping_data_extent.extent_lengthColumn] = value;
                }
            }
            
            public UID_mapping_dataRow UID_mapping_dataRow {
                get {
                    return ((UID_mapping_dataRow)(this.GetParentRow(this.Table.ParentRelations["UID_mapping_data_UID_mapping_data_extent"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["UID_mapping_data_UID_mapping_data_extent"]);
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class UID_mapping_data_extentRowChangeEvent : global::System.EventArgs {
            private UID_mapping_data_extentRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public UID_mapping_data_extentRowChangeEvent(UID_mapping_data_extentRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public UID_mapping_data_extentRow Row {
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
        ///Row event argument class
        ///</summary>
        public partial class metadata_mirror_extentRowChangeEvent : global::System.EventArgs {

            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        public delegate void Common_dataRowChangeEventHandler(object sender, Common_dataRowChangeEvent e);
        
        public delegate void File_attributesRowChangeEventHandler(object sender, File_attributesRowChangeEvent e);
        
        public delegate void UID_mapping_dataRowChangeEventHandler(object sender, UID_mapping_dataRowChangeEvent e);
        
        public delegate void UID_mapping_data_extentRowChangeEventHandler(object sender, UID_mapping_data_extentRowChangeEvent e);
        
        public delegate void alloc_logRowChangeEventHandler(object sender, alloc_logRowChangeEvent e);
        
        public delegate void compressed_fileRowChangeEventHandler(object sender, compressed_fileRowChangeEvent e);
        
        public delegate void directoryRowChangeEventHandler(object sender, directoryRowChangeEvent e);
        
        public delegate void fileRowChangeEventHandler(object sender, fileRowChangeEvent e);
        
        public delegate void file_entryRowChangeEventHandler(object sender, file_entryRowChangeEvent e);
        
        public delegate void file_extentRowChangeEventHandler(object sender, file_extentRowChangeEvent e);
        
        public delegate void identifierRowChangeEventHandler(object sender, identifierRowChangeEvent e);
        
        public delegate void layer_break_pointRowChangeEventHandler(object sender, layer_break_pointRowChangeEvent e);
        
        public delegate void logical_dir_structRowChangeEventHandler(object sender, logical_dir_structRowChangeEvent e);
        
        public delegate void metadataRowChangeEventHandler(object sender, metadataRowChangeEvent e);
        
        public delegate void metadata_extentRowChangeEventHandler(object sender, metadata_extentRowChangeEvent e);
        
        public delegate void metadata_mirrorRowChangeEventHandler(object sender, metadata_mirrorRowChangeEvent e);
        
        public delegate void metadata_mirror_extentRowChangeEventHandler(object sender, metadata_mirror_extentRowChangeEvent e);
        
        public delegate void named_streamRowChangeEventHandler(object sender, named_streamRowChangeEvent e);
        
        public delegate void named_streamsRowChangeEventHandler(object sender, named_streamsRowChangeEvent e);
        
        public delegate void outputRowChangeEventHandler(object sender, outputRowChangeEvent e);
        
        public delegate void partitionRowChangeEventHandler(object sender, partitionRowChangeEvent e);
        
        public delegate void physical_dir_structRowChangeEventHandler(object sender, physical_dir_structRowChangeEvent e);
        
        public delegate void unallocated_space_bitmapRowChangeEventHandler(object sender, unallocated_space_bitmapRowChangeEvent e);
        
        public delegate void volumeRowChangeEventHandler(object sender, volumeRowChangeEvent e);
    }
}

#pragma warning restore 1591
