#pragma warning disable 1591

namespace FileAllocator {
    /// <summary>
    /// 代表強類型資料集。
    /// </summary>
    public partial class NewDataSet : global::System.Data.DataSet {
        #region 事件

        /// <summary>
        /// Every delegate takes the sender and the argument class of its own table, so a handler
        /// must use that exact argument type.
        /// </summary>
        public delegate void PreviousRowChangeEventHandler(object sender, PreviousRowChangeEvent e);
        
        public delegate void File_attributesRowChangeEventHandler(object sender, File_attributesRowChangeEvent e);
        
        public delegate void FS_OutputFilenameRowChangeEventHandler(object sender, FS_OutputFilenameRowChangeEvent e);
        
        public delegate void SonyCMF_FilenameRowChangeEventHandler(object sender, SonyCMF_FilenameRowChangeEvent e);
        
        public delegate void BDCMF_FilenameRowChangeEventHandler(object sender, BDCMF_FilenameRowChangeEvent e);
        
        public delegate void M2TSFileRowChangeEventHandler(object sender, M2TSFileRowChangeEvent e);
        
        public delegate void CP_InfoRowChangeEventHandler(object sender, CP_InfoRowChangeEvent e);
        
        public delegate void SonyCMF_CP_InfoRowChangeEventHandler(object sender, SonyCMF_CP_InfoRowChangeEvent e);
        
        public delegate void CPS_FileRowChangeEventHandler(object sender, CPS_FileRowChangeEvent e);
        
        public delegate void BDCMF_CP_InfoRowChangeEventHandler(object sender, BDCMF_CP_InfoRowChangeEvent e);
        
        public delegate void Seamless_connection_unitRowChangeEventHandler(object sender, Seamless_connection_unitRowChangeEvent e);
        
        public delegate void Logical_dir_structRowChangeEventHandler(object sender, Logical_dir_structRowChangeEvent e);
        
        public delegate void Physical_dir_structRowChangeEventHandler(object sender, Physical_dir_structRowChangeEvent e);
        
        public delegate void Layer_InfoRowChangeEventHandler(object sender, Layer_InfoRowChangeEvent e);
        
        public delegate void Layer_breakRowChangeEventHandler(object sender, Layer_breakRowChangeEvent e);
        
        public delegate void directoryRowChangeEventHandler(object sender, directoryRowChangeEvent e);
        
        public delegate void File_entryRowChangeEventHandler(object sender, File_entryRowChangeEvent e);
        
        public delegate void FSDescriptorRowChangeEventHandler(object sender, FSDescriptorRowChangeEvent e);
        
        public delegate void VolumeRowChangeEventHandler(object sender, VolumeRowChangeEvent e);
        
        public delegate void ForBDCMFCreatorRowChangeEventHandler(object sender, ForBDCMFCreatorRowChangeEvent e);
        
        public delegate void Sequence_unitRowChangeEventHandler(object sender, Sequence_unitRowChangeEvent e);
        
        public delegate void Interleaved_unitRowChangeEventHandler(object sender, Interleaved_unitRowChangeEvent e);
        
        public delegate void Sequence_File_IDRowChangeEventHandler(object sender, Sequence_File_IDRowChangeEvent e);
        
        public delegate void Interleaved_File_IDRowChangeEventHandler(object sender, Interleaved_File_IDRowChangeEvent e);
        
        public delegate void Current_File_IDRowChangeEventHandler(object sender, Current_File_IDRowChangeEvent e);

        /// <summary>
        /// These last delegates follow the same sender-plus-typed-arguments pattern.
        /// </summary>
        public delegate void ApplicationInfoRowChangeEventHandler(object sender, ApplicationInfoRowChangeEvent e);

        public delegate void Metadata_mirrorRowChangeEventHandler(object sender, Metadata_mirrorRowChangeEvent e);
        #endregion

        /// <summary>
        /// The attribute makes the debugger step over these members instead of into them.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class FS_OutputFilenameRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// The row instance given to the constructor, returned as is by Row.
            /// </summary>
            private FS_OutputFilenameRow eventRow;
            
            /// <summary>
            /// What happened to the row, such as Add, Change or Delete.
            /// </summary>
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Both values are stored without checks, so a null row stays null.
            /// </summary>
            public FS_OutputFilenameRowChangeEvent(FS_OutputFilenameRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// Read-only, so handlers cannot swap the row once the arguments are built.
            /// </summary>
            public FS_OutputFilenameRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// Lets a handler tell an insert from an update or delete without inspecting the row
            /// itself.
            /// </summary>
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        /// Same shape as the class above, carrying a row of the other filename table.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class SonyCMF_FilenameRowChangeEvent : global::System.EventArgs {
            
            private SonyCMF_FilenameRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// The row and action are fixed here and cannot change afterwards.
            /// </summary>
            public SonyCMF_FilenameRowChangeEvent(SonyCMF_FilenameRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public SonyCMF_FilenameRow Row {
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
        /// Argument class for the third filename table, built the same way.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class BDCMF_FilenameRowChangeEvent : global::System.EventArgs {
            
            private BDCMF_FilenameRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Keeps the given row and action exactly as passed.
            /// </summary>
            public BDCMF_FilenameRowChangeEvent(BDCMF_FilenameRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// Returns the typed row, so handlers need no cast from a plain DataRow.
            /// </summary>
            public BDCMF_FilenameRow Row {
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
        /// Argument class for copy-protection info rows; it adds no behaviour beyond storage.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class CP_InfoRowChangeEvent : global::System.EventArgs {
            
            private CP_InfoRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Both fields are set once here and only read later.
            /// </summary>
            public CP_InfoRowChangeEvent(CP_InfoRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The typed row the change applied to.
            /// </summary>
            public CP_InfoRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// The action reported with the change, which may also be Commit or Rollback.
            /// </summary>
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        /// Same storage-only pattern for the second copy-protection info table.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class SonyCMF_CP_InfoRowChangeEvent : global::System.EventArgs {
            
            private SonyCMF_CP_InfoRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public SonyCMF_CP_InfoRowChangeEvent(SonyCMF_CP_InfoRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// A handler reads the changed row here without casting.
            /// </summary>
            public SonyCMF_CP_InfoRow Row {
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
        /// Argument class for protected-file rows, holding the row and its action.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class CPS_FileRowChangeEvent : global::System.EventArgs {
            
            private CPS_FileRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public CPS_FileRowChangeEvent(CPS_FileRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// Gives back the row passed to the constructor.
            /// </summary>
            public CPS_FileRow Row {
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
        /// Argument class for the third copy-protection info table, last in this group.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class BDCMF_CP_InfoRowChangeEvent : global::System.EventArgs {
            
            private BDCMF_CP_InfoRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public BDCMF_CP_InfoRowChangeEvent(BDCMF_CP_InfoRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The changed row, typed to its table.
            /// </summary>
            public BDCMF_CP_InfoRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// The action that raised the event, kept unchanged from construction.
            /// </summary>
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
