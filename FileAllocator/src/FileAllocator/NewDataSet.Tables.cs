/*
 * Typed ADO.NET tables and rows that hold a parsed FS descriptor. Each XML element maps to the
 * table of the same name, and a nested element's row is tied to its parent's row through hidden
 * integer key columns. The allocator starts from the tables exposed as properties and walks down
 * to nested rows through the rows' Get…Rows methods. Row accessors convert each cell to its
 * column's type and treat a missing value in one of three ways: null, an empty string, or a
 * StrongTypingException. The row-change argument classes at the end pair a row with a
 * DataRowAction.
 */
#pragma warning disable 1591
namespace FileAllocator {
	
	public partial class NewDataSet : global::System.Data.DataSet {
		
		// Rows are made only by ReadXml of FSDescriptor.xml, so the tables have no Add, New or Remove
		// methods, and the rows only the accessors that the allocator reads.
		
		private FSDescriptorDataTable tableFSDescriptor;
		
		/// <summary>
		/// No property here exposes this table. Its row type, ForBDCMFCreatorRow, declares no
		/// column accessors.
		/// </summary>
		private ForBDCMFCreatorDataTable tableForBDCMFCreator;
		
		/// <summary>
		/// Child of ForBDCMFCreator through relationForBDCMFCreator_ApplicationInfo. Like its
		/// parent, it has no property and its row type has no accessors.
		/// </summary>
		private ApplicationInfoDataTable tableApplicationInfo;
		
		/// <summary>
		/// Backing field of Volume; every identifier in it may be absent, and VolumeRow returns
		/// null for a missing string.
		/// </summary>
		private VolumeDataTable tableVolume;
		
		/// <summary>
		/// Holds no values of its own, only its key and the parent link. It is the parent of the
		/// directory table through relationLogical_dir_struct_directory.
		/// </summary>
		private Logical_dir_structDataTable tableLogical_dir_struct;
		
		/// <summary>
		/// Directory rows, each the parent of its File_entry rows through the hidden directory_Id
		/// key. No property of the set exposes this table.
		/// </summary>
		private directoryDataTable tabledirectory;
		
		/// <summary>
		/// File rows, each a child of one directory row and the parent of File_attributes rows
		/// through File_entry_Id.
		/// </summary>
		private File_entryDataTable tableFile_entry;
		
		/// <summary>
		/// Declares only the hidden File_entry_Id link, so no attribute values of a file are stored
		/// in columns here.
		/// </summary>
		private File_attributesDataTable tableFile_attributes;
		
		/// <summary>
		/// Parent of both Sequence_unit and Interleaved_unit through Physical_dir_struct_Id, so one
		/// physical structure row yields both kinds of unit.
		/// </summary>
		private Physical_dir_structDataTable tablePhysical_dir_struct;
		
		/// <summary>
		/// Sequence units: a Group_ID, a Type attribute, and children in Sequence_File_ID.
		/// </summary>
		private Sequence_unitDataTable tableSequence_unit;
		
		/// <summary>
		/// Ordered file IDs of a sequence unit, each joined to its unit by Sequence_unit_Id.
		/// </summary>
		private Sequence_File_IDDataTable tableSequence_File_ID;
		
		/// <summary>
		/// Interleaved units: a Group_ID, a Seamless_Angle_Change flag, and children in
		/// Interleaved_File_ID.
		/// </summary>
		private Interleaved_unitDataTable tableInterleaved_unit;
		
		/// <summary>
		/// File IDs of an interleaved unit, each joined to its unit by Interleaved_unit_Id and
		/// carrying an optional Seq_ID attribute.
		/// </summary>
		private Interleaved_File_IDDataTable tableInterleaved_File_ID;
		
		/// <summary>
		/// Seamless connection units. Each unit's rows in Previous are reached by GetPreviousRows.
		/// </summary>
		private Seamless_connection_unitDataTable tableSeamless_connection_unit;
		
		/// <summary>
		/// One previous file per row, holding its File_ID and the key that its Current_File_ID rows
		/// point back to.
		/// </summary>
		private PreviousDataTable tablePrevious;
		
		/// <summary>
		/// Current file IDs that follow one Previous row, joined by Previous_Id.
		/// </summary>
		private Current_File_IDDataTable tableCurrent_File_ID;
		
		/// <summary>
		/// Layer break entries. Each row is the parent of the M2TSFile rows that share its
		/// Layer_break_Id.
		/// </summary>
		private Layer_breakDataTable tableLayer_break;
		
		/// <summary>
		/// Clips with a layer break: File_ID, stc_id and Layer_break_PTS are required, and
		/// Permission_scope is optional.
		/// </summary>
		private M2TSFileDataTable tableM2TSFile;
		
		/// <summary>
		/// Layer sizes. Layer_max_size is required in each row.
		/// </summary>
		private Layer_InfoDataTable tableLayer_Info;
		
		/// <summary>
		/// Metadata mirror positions, given as the file ID before which the mirror goes.
		/// </summary>
		private Metadata_mirrorDataTable tableMetadata_mirror;
		
		/// <summary>
		/// Output file paths. A missing path reads as an empty string through FS_OutputFilenameRow.
		/// </summary>
		private FS_OutputFilenameDataTable tableFS_OutputFilename;
		
		/// <summary>
		/// Child of FS_OutputFilename holding three CP_TBL paths and three UCD paths, all optional.
		/// </summary>
		private SonyCMF_FilenameDataTable tableSonyCMF_Filename;
		
		/// <summary>
		/// Child of FS_OutputFilename holding the BDCMF, FAI and UCD paths, all optional.
		/// </summary>
		private BDCMF_FilenameDataTable tableBDCMF_Filename;
		
		/// <summary>
		/// Holds only its key, and is the parent of the two copy protection info tables declared
		/// next.
		/// </summary>
		private CP_InfoDataTable tableCP_Info;
		
		/// <summary>
		/// Child of CP_Info through CP_Info_Id, and parent of CPS_File through its own hidden key.
		/// </summary>
		private SonyCMF_CP_InfoDataTable tableSonyCMF_CP_Info;
		
		/// <summary>
		/// CPS file entries, each joined to its parent row by the hidden column named after that
		/// parent's key.
		/// </summary>
		private CPS_FileDataTable tableCPS_File;
		
		/// <summary>
		/// Child of CP_Info. It has no key column of its own, so nothing nests under it.
		/// </summary>
		private BDCMF_CP_InfoDataTable tableBDCMF_CP_Info;
		
		/// <summary>
		/// The row Get…Rows methods look relations up by a name string in ChildRelations, not
		/// through these fields. A relation must therefore keep the name those methods use, for
		/// example "directory_File_entry", or the lookup fails.
		/// </summary>
		private global::System.Data.DataRelation relationForBDCMFCreator_ApplicationInfo;
		
		private global::System.Data.DataRelation relationFile_entry_File_attributes;
		
		/// <summary>
		/// Used by directoryRow.GetFile_entryRows through the name "directory_File_entry".
		/// </summary>
		private global::System.Data.DataRelation relationdirectory_File_entry;
		
		private global::System.Data.DataRelation relationLogical_dir_struct_directory;
		
		/// <summary>
		/// Used by Sequence_unitRow.GetSequence_File_IDRows through the name
		/// "Sequence_unit_Sequence_File_ID".
		/// </summary>
		private global::System.Data.DataRelation relationSequence_unit_Sequence_File_ID;
		
		/// <summary>
		/// Walked both ways: downward by GetInterleaved_File_IDRows, and upward by the
		/// Interleaved_File_IDRow.Interleaved_unitRow property through ParentRelations.
		/// </summary>
		private global::System.Data.DataRelation relationInterleaved_unit_Interleaved_File_ID;
		
		/// <summary>
		/// This relation and the next both hang from Physical_dir_struct, under the names
		/// "Physical_dir_struct_Sequence_unit" and "Physical_dir_struct_Interleaved_unit".
		/// </summary>
		private global::System.Data.DataRelation relationPhysical_dir_struct_Sequence_unit;
		
		private global::System.Data.DataRelation relationPhysical_dir_struct_Interleaved_unit;
		
		/// <summary>
		/// Together with the next relation, forms the chain Seamless_connection_unit, then
		/// Previous, then Current_File_ID that seamless checks walk.
		/// </summary>
		private global::System.Data.DataRelation relationPrevious_Current_File_ID;
		
		private global::System.Data.DataRelation relationSeamless_connection_unit_Previous;
		
		/// <summary>
		/// Layer_breakRow declares no method for this relation. The M2TSFile property gives the
		/// rows directly, and each row's hidden Layer_break_Id tells which break it belongs to.
		/// </summary>
		private global::System.Data.DataRelation relationLayer_break_M2TSFile;
		
		/// <summary>
		/// This relation and the next let one FS_OutputFilenameRow return its two filename child
		/// tables.
		/// </summary>
		private global::System.Data.DataRelation relationFS_OutputFilename_SonyCMF_Filename;
		
		private global::System.Data.DataRelation relationFS_OutputFilename_BDCMF_Filename;
		
		/// <summary>
		/// Used by GetCPS_FileRows on the copy protection info row through the name
		/// "SonyCMF_CP_Info_CPS_File".
		/// </summary>
		private global::System.Data.DataRelation relationSonyCMF_CP_Info_CPS_File;
		
		private global::System.Data.DataRelation relationCP_Info_SonyCMF_CP_Info;
		
		private global::System.Data.DataRelation relationCP_Info_BDCMF_CP_Info;
		
		private global::System.Data.DataRelation relationFSDescriptor_ForBDCMFCreator;
		
		private global::System.Data.DataRelation relationFSDescriptor_Volume;
		
		private global::System.Data.DataRelation relationFSDescriptor_Logical_dir_struct;
		
		private global::System.Data.DataRelation relationFSDescriptor_Physical_dir_struct;
		
		/// <summary>
		/// Each relationFSDescriptor_* field ties one top-level table to the root row through that
		/// table's FSDescriptor_Id column.
		/// </summary>
		private global::System.Data.DataRelation relationFSDescriptor_Seamless_connection_unit;
		
		private global::System.Data.DataRelation relationFSDescriptor_Layer_break;
		
		private global::System.Data.DataRelation relationFSDescriptor_Layer_Info;
		
		private global::System.Data.DataRelation relationFSDescriptor_Metadata_mirror;
		
		private global::System.Data.DataRelation relationFSDescriptor_FS_OutputFilename;
		
		private global::System.Data.DataRelation relationFSDescriptor_CP_Info;
		
		/// <summary>
		/// A new set is empty; rows arrive later when XML is read into it.
		/// </summary>
		public NewDataSet() {
			this.BeginInit();
			// InitClass runs between BeginInit and EndInit, so the tables and relations it sets up
			// are added as one initialization.
			this.InitClass();
			this.EndInit();
		}
		
		/// <summary>
		/// Only the tables a caller starts from have properties. Nested tables such as
		/// Sequence_unit are reached through parent rows, for example
		/// Physical_dir_structRow.GetSequence_unitRows.
		/// </summary>
		public FSDescriptorDataTable FSDescriptor {
			get {
				return this.tableFSDescriptor;
			}
		}
		
		public VolumeDataTable Volume {
			get {
				return this.tableVolume;
			}
		}
		
		public Logical_dir_structDataTable Logical_dir_struct {
			get {
				return this.tableLogical_dir_struct;
			}
		}
		
		public Physical_dir_structDataTable Physical_dir_struct {
			get {
				return this.tablePhysical_dir_struct;
			}
		}
		
		/// <summary>
		/// Callers can index this table's rows and read its Count, then follow each row to its
		/// Previous rows.
		/// </summary>
		public Seamless_connection_unitDataTable Seamless_connection_unit {
			get {
				return this.tableSeamless_connection_unit;
			}
		}
		
		public Layer_breakDataTable Layer_break {
			get {
				return this.tableLayer_break;
			}
		}
		
		/// <summary>
		/// Exposed directly even though M2TSFile nests under Layer_break, so all clips with a layer
		/// break can be read in one pass.
		/// </summary>
		public M2TSFileDataTable M2TSFile {
			get {
				return this.tableM2TSFile;
			}
		}
		
		public Layer_InfoDataTable Layer_Info {
			get {
				return this.tableLayer_Info;
			}
		}
		
		public Metadata_mirrorDataTable Metadata_mirror {
			get {
				return this.tableMetadata_mirror;
			}
		}
		
		/// <summary>
		/// A row here gives its filename children through GetSonyCMF_FilenameRows and
		/// GetBDCMF_FilenameRows.
		/// </summary>
		public FS_OutputFilenameDataTable FS_OutputFilename {
			get {
				return this.tableFS_OutputFilename;
			}
		}
		
		/// <summary>
		/// A CP_Info row gives its two kinds of copy protection info row through its Get…Rows
		/// methods.
		/// </summary>
		public CP_InfoDataTable CP_Info {
			get {
				return this.tableCP_Info;
			}
		}
		
		/// <summary>
		/// DebuggerStepThrough makes the debugger step over this class's members. The table matches
		/// the &lt;Volume&gt; element: every column except FSDescriptor_Id comes from a child
		/// element of the same name.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class VolumeDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnVolume_ID;
			
			private global::System.Data.DataColumn columnVolume_Set_ID;
			
			private global::System.Data.DataColumn columnApplication_ID;
			
			private global::System.Data.DataColumn columnImplementation_ID;
			
			private global::System.Data.DataColumn columnImplementation_Use;
			
			private global::System.Data.DataColumn columnLogical_Volume_ID;
			
			private global::System.Data.DataColumn columnFile_Set_ID;
			
			private global::System.Data.DataColumn columnRecording_date_time;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			/// <summary>
			/// TableName must equal the XML element name, because reading XML matches elements to
			/// tables by that name. InitClass then adds the columns.
			/// </summary>
			internal VolumeDataTable() {
				this.TableName = "Volume";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Volume_IDColumn {
				get {
					return this.columnVolume_ID;
				}
			}
			
			internal global::System.Data.DataColumn Volume_Set_IDColumn {
				get {
					return this.columnVolume_Set_ID;
				}
			}
			
			internal global::System.Data.DataColumn Application_IDColumn {
				get {
					return this.columnApplication_ID;
				}
			}
			
			internal global::System.Data.DataColumn Implementation_IDColumn {
				get {
					return this.columnImplementation_ID;
				}
			}
			
			internal global::System.Data.DataColumn Implementation_UseColumn {
				get {
					return this.columnImplementation_Use;
				}
			}
			
			internal global::System.Data.DataColumn Logical_Volume_IDColumn {
				get {
					return this.columnLogical_Volume_ID;
				}
			}
			
			internal global::System.Data.DataColumn File_Set_IDColumn {
				get {
					return this.columnFile_Set_ID;
				}
			}
			
			internal global::System.Data.DataColumn Recording_date_timeColumn {
				get {
					return this.columnRecording_date_time;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			/// <summary>
			/// The cast always holds, because NewRowFromBuilder makes every row of this table a
			/// VolumeRow. An index outside 0..Rows.Count-1 throws from Rows.
			/// </summary>
			public VolumeRow this[int index] {
				get {
					return ((VolumeRow)(this.Rows[index]));
				}
			}
			
			/// <summary>
			/// Refreshes the cached column fields from Columns by name. Each string must match the
			/// name given in InitClass: an unmatched name leaves its field null, and the row
			/// accessors that use that field then fail.
			/// </summary>
			internal void InitVars() {
				this.columnVolume_ID = base.Columns["Volume_ID"];
				this.columnVolume_Set_ID = base.Columns["Volume_Set_ID"];
				this.columnApplication_ID = base.Columns["Application_ID"];
				this.columnImplementation_ID = base.Columns["Implementation_ID"];
				this.columnImplementation_Use = base.Columns["Implementation_Use"];
				this.columnLogical_Volume_ID = base.Columns["Logical_Volume_ID"];
				this.columnFile_Set_ID = base.Columns["File_Set_ID"];
				this.columnRecording_date_time = base.Columns["Recording_date_time"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				// Element mapping: the value is the text of a <Volume_ID> child element. The
				// string columns that follow are read the same way.
				this.columnVolume_ID = new global::System.Data.DataColumn("Volume_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnVolume_ID);
				this.columnVolume_Set_ID = new global::System.Data.DataColumn("Volume_Set_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnVolume_Set_ID);
				this.columnApplication_ID = new global::System.Data.DataColumn("Application_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnApplication_ID);
				this.columnImplementation_ID = new global::System.Data.DataColumn("Implementation_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnImplementation_ID);
				this.columnImplementation_Use = new global::System.Data.DataColumn("Implementation_Use", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnImplementation_Use);
				this.columnLogical_Volume_ID = new global::System.Data.DataColumn("Logical_Volume_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnLogical_Volume_ID);
				this.columnFile_Set_ID = new global::System.Data.DataColumn("File_Set_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFile_Set_ID);
				// A DateTime column, so the element's text is converted to a date-time on reading.
				// For this reason VolumeRow gives this column an IsNull test instead of returning
				// null.
				this.columnRecording_date_time = new global::System.Data.DataColumn("Recording_date_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRecording_date_time);
				// Hidden mapping: the column is neither read from nor written to XML. It holds
				// only the key of the parent FSDescriptor row.
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
			}
			
			/// <summary>
			/// Makes the table build VolumeRow objects, which the indexer casts to; GetRowType
			/// below reports the same type.
			/// </summary>
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new VolumeRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(VolumeRow);
			}
		}
		
		/// <summary>
		/// Holds no XML values: just its own key and the link to its FSDescriptor row. It serves as
		/// the parent of directory rows.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Logical_dir_structDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnLogical_dir_struct_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Logical_dir_structDataTable() {
				this.TableName = "Logical_dir_struct";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Logical_dir_struct_IdColumn {
				get {
					return this.columnLogical_dir_struct_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Logical_dir_structRow this[int index] {
				get {
					return ((Logical_dir_structRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnLogical_dir_struct_Id = base.Columns["Logical_dir_struct_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				// The hidden key that directory rows copy into their own Logical_dir_struct_Id
				// column.
				this.columnLogical_dir_struct_Id = new global::System.Data.DataColumn("Logical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnLogical_dir_struct_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				// The final true makes this unique constraint the primary key. With AutoIncrement
				// at its default seed 0 and step 1, rows get 0, 1, 2 and so on in load order, and
				// each child directory row stores its parent's number.
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnLogical_dir_struct_Id}, true));
				this.columnLogical_dir_struct_Id.AutoIncrement = true;
				this.columnLogical_dir_struct_Id.AllowDBNull = false;
				this.columnLogical_dir_struct_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Logical_dir_structRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Logical_dir_structRow);
			}
		}
		
		/// <summary>
		/// Unlike Volume, this table has no indexer or Count property. Each row reads its files
		/// through GetFile_entryRows.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class directoryDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnDir_ID;
			
			private global::System.Data.DataColumn columnParent_Dir_ID;
			
			private global::System.Data.DataColumn columnName;
			
			private global::System.Data.DataColumn columndirectory_Id;
			
			private global::System.Data.DataColumn columnLogical_dir_struct_Id;
			
			internal directoryDataTable() {
				this.TableName = "directory";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Dir_IDColumn {
				get {
					return this.columnDir_ID;
				}
			}
			
			internal global::System.Data.DataColumn Parent_Dir_IDColumn {
				get {
					return this.columnParent_Dir_ID;
				}
			}
			
			internal global::System.Data.DataColumn NameColumn {
				get {
					return this.columnName;
				}
			}
			
			internal global::System.Data.DataColumn directory_IdColumn {
				get {
					return this.columndirectory_Id;
				}
			}
			
			internal global::System.Data.DataColumn Logical_dir_struct_IdColumn {
				get {
					return this.columnLogical_dir_struct_Id;
				}
			}
			
			internal void InitVars() {
				this.columnDir_ID = base.Columns["Dir_ID"];
				this.columnParent_Dir_ID = base.Columns["Parent_Dir_ID"];
				this.columnName = base.Columns["Name"];
				this.columndirectory_Id = base.Columns["directory_Id"];
				this.columnLogical_dir_struct_Id = base.Columns["Logical_dir_struct_Id"];
			}
			
			private void InitClass() {
				// Dir_ID and Parent_Dir_ID are uint columns, so a negative or non-numeric value in
				// the XML cannot be converted into them.
				this.columnDir_ID = new global::System.Data.DataColumn("Dir_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnDir_ID);
				this.columnParent_Dir_ID = new global::System.Data.DataColumn("Parent_Dir_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnParent_Dir_ID);
				this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnName);
				// directory_Id is the hidden key that File_entry rows point back to. It is
				// separate from Dir_ID, which comes from the XML.
				this.columndirectory_Id = new global::System.Data.DataColumn("directory_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columndirectory_Id);
				this.columnLogical_dir_struct_Id = new global::System.Data.DataColumn("Logical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnLogical_dir_struct_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columndirectory_Id}, true));
				this.columndirectory_Id.AutoIncrement = true;
				this.columndirectory_Id.AllowDBNull = false;
				this.columndirectory_Id.Unique = true;
				// These three values are required, so directoryRow reads them with a plain cast
				// and no IsNull test.
				this.columnDir_ID.AllowDBNull = false;
				this.columnParent_Dir_ID.AllowDBNull = false;
				this.columnName.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new directoryRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(directoryRow);
			}
		}
		
		/// <summary>
		/// File entries under a directory. File_ID, Name and Sourcepath are required, and
		/// IMF_folder is optional.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class File_entryDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFile_ID;
			
			private global::System.Data.DataColumn columnName;
			
			private global::System.Data.DataColumn columnSourcepath;
			
			private global::System.Data.DataColumn columnIMF_folder;
			
			private global::System.Data.DataColumn columnFile_entry_Id;
			
			private global::System.Data.DataColumn columndirectory_Id;
			
			internal File_entryDataTable() {
				this.TableName = "File_entry";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn File_IDColumn {
				get {
					return this.columnFile_ID;
				}
			}
			
			internal global::System.Data.DataColumn NameColumn {
				get {
					return this.columnName;
				}
			}
			
			internal global::System.Data.DataColumn SourcepathColumn {
				get {
					return this.columnSourcepath;
				}
			}
			
			internal global::System.Data.DataColumn IMF_folderColumn {
				get {
					return this.columnIMF_folder;
				}
			}
			
			internal global::System.Data.DataColumn File_entry_IdColumn {
				get {
					return this.columnFile_entry_Id;
				}
			}
			
			internal global::System.Data.DataColumn directory_IdColumn {
				get {
					return this.columndirectory_Id;
				}
			}
			
			internal void InitVars() {
				this.columnFile_ID = base.Columns["File_ID"];
				this.columnName = base.Columns["Name"];
				this.columnSourcepath = base.Columns["Sourcepath"];
				this.columnIMF_folder = base.Columns["IMF_folder"];
				this.columnFile_entry_Id = base.Columns["File_entry_Id"];
				this.columndirectory_Id = base.Columns["directory_Id"];
			}
			
			private void InitClass() {
				this.columnFile_ID = new global::System.Data.DataColumn("File_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFile_ID);
				this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnName);
				this.columnSourcepath = new global::System.Data.DataColumn("Sourcepath", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSourcepath);
				// IMF_folder is not marked non-null below, so an entry may omit it;
				// File_entryRow.IMF_folder tests for that case.
				this.columnIMF_folder = new global::System.Data.DataColumn("IMF_folder", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnIMF_folder);
				// Hidden key of the entry: each File_attributes child stores this value.
				// directory_Id, added next, holds the parent directory's key.
				this.columnFile_entry_Id = new global::System.Data.DataColumn("File_entry_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFile_entry_Id);
				this.columndirectory_Id = new global::System.Data.DataColumn("directory_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columndirectory_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnFile_entry_Id}, true));
				this.columnFile_entry_Id.AutoIncrement = true;
				this.columnFile_entry_Id.AllowDBNull = false;
				this.columnFile_entry_Id.Unique = true;
				// Required columns, which File_entryRow reads with a plain cast.
				this.columnFile_ID.AllowDBNull = false;
				this.columnName.AllowDBNull = false;
				this.columnSourcepath.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new File_entryRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(File_entryRow);
			}
		}
		
		/// <summary>
		/// Has a single hidden column, the parent File_entry key, and no columns for attribute
		/// values.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class File_attributesDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFile_entry_Id;
			
			internal File_attributesDataTable() {
				this.TableName = "File_attributes";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn File_entry_IdColumn {
				get {
					return this.columnFile_entry_Id;
				}
			}
			
			internal void InitVars() {
				this.columnFile_entry_Id = base.Columns["File_entry_Id"];
			}
			
			private void InitClass() {
				this.columnFile_entry_Id = new global::System.Data.DataColumn("File_entry_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFile_entry_Id);
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new File_attributesRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(File_attributesRow);
			}
		}
		
		/// <summary>
		/// Has an indexer, so callers can take a row by position and then read both of its unit
		/// lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Physical_dir_structDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnPhysical_dir_struct_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Physical_dir_structDataTable() {
				this.TableName = "Physical_dir_struct";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Physical_dir_struct_IdColumn {
				get {
					return this.columnPhysical_dir_struct_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Physical_dir_structRow this[int index] {
				get {
					return ((Physical_dir_structRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnPhysical_dir_struct_Id = base.Columns["Physical_dir_struct_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnPhysical_dir_struct_Id = new global::System.Data.DataColumn("Physical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnPhysical_dir_struct_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnPhysical_dir_struct_Id}, true));
				// AutoIncrement key from 0, copied into the Physical_dir_struct_Id column of both
				// Sequence_unit and Interleaved_unit rows.
				this.columnPhysical_dir_struct_Id.AutoIncrement = true;
				this.columnPhysical_dir_struct_Id.AllowDBNull = false;
				this.columnPhysical_dir_struct_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Physical_dir_structRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Physical_dir_structRow);
			}
		}
		
		/// <summary>
		/// A &lt;Sequence_unit&gt; element with a Group_ID child element and a Type attribute. Its
		/// file IDs are Sequence_File_ID child rows.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_unitDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnGroup_ID;
			
			private global::System.Data.DataColumn columnType;
			
			private global::System.Data.DataColumn columnSequence_unit_Id;
			
			private global::System.Data.DataColumn columnPhysical_dir_struct_Id;
			
			internal Sequence_unitDataTable() {
				this.TableName = "Sequence_unit";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Group_IDColumn {
				get {
					return this.columnGroup_ID;
				}
			}
			
			internal global::System.Data.DataColumn TypeColumn {
				get {
					return this.columnType;
				}
			}
			
			internal global::System.Data.DataColumn Sequence_unit_IdColumn {
				get {
					return this.columnSequence_unit_Id;
				}
			}
			
			internal global::System.Data.DataColumn Physical_dir_struct_IdColumn {
				get {
					return this.columnPhysical_dir_struct_Id;
				}
			}
			
			internal void InitVars() {
				this.columnGroup_ID = base.Columns["Group_ID"];
				this.columnType = base.Columns["Type"];
				this.columnSequence_unit_Id = base.Columns["Sequence_unit_Id"];
				this.columnPhysical_dir_struct_Id = base.Columns["Physical_dir_struct_Id"];
			}
			
			private void InitClass() {
				// Group_ID is not marked non-null, so Sequence_unitRow.Group_ID throws when it is
				// missing; IsGroup_IDNull tests that case first.
				this.columnGroup_ID = new global::System.Data.DataColumn("Group_ID", typeof(int), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnGroup_ID);
				// Attribute mapping: Type is read from <Sequence_unit Type="…">, not from a child
				// element.
				this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Attribute);
				base.Columns.Add(this.columnType);
				// Hidden AutoIncrement key that Sequence_File_ID rows copy into their own
				// Sequence_unit_Id column.
				this.columnSequence_unit_Id = new global::System.Data.DataColumn("Sequence_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSequence_unit_Id);
				this.columnPhysical_dir_struct_Id = new global::System.Data.DataColumn("Physical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnPhysical_dir_struct_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnSequence_unit_Id}, true));
				this.columnSequence_unit_Id.AutoIncrement = true;
				this.columnSequence_unit_Id.AllowDBNull = false;
				this.columnSequence_unit_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Sequence_unitRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Sequence_unitRow);
			}
		}
		
		/// <summary>
		/// Each row is one &lt;Sequence_File_ID&gt; element: its Seq_ID attribute and its text.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_File_IDDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnSeq_ID;
			
			private global::System.Data.DataColumn columnSequence_File_ID_text;
			
			private global::System.Data.DataColumn columnSequence_unit_Id;
			
			internal Sequence_File_IDDataTable() {
				this.TableName = "Sequence_File_ID";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Seq_IDColumn {
				get {
					return this.columnSeq_ID;
				}
			}
			
			internal global::System.Data.DataColumn Sequence_File_ID_textColumn {
				get {
					return this.columnSequence_File_ID_text;
				}
			}
			
			internal global::System.Data.DataColumn Sequence_unit_IdColumn {
				get {
					return this.columnSequence_unit_Id;
				}
			}
			
			internal void InitVars() {
				this.columnSeq_ID = base.Columns["Seq_ID"];
				this.columnSequence_File_ID_text = base.Columns["Sequence_File_ID_text"];
				this.columnSequence_unit_Id = base.Columns["Sequence_unit_Id"];
			}
			
			private void InitClass() {
				// Example: <Sequence_File_ID Seq_ID="2">7</Sequence_File_ID> gives Seq_ID 2 and
				// Sequence_File_ID_text 7. SimpleContent maps the element's text to the second
				// column.
				this.columnSeq_ID = new global::System.Data.DataColumn("Seq_ID", typeof(uint), null, global::System.Data.MappingType.Attribute);
				base.Columns.Add(this.columnSeq_ID);
				this.columnSequence_File_ID_text = new global::System.Data.DataColumn("Sequence_File_ID_text", typeof(uint), null, global::System.Data.MappingType.SimpleContent);
				base.Columns.Add(this.columnSequence_File_ID_text);
				this.columnSequence_unit_Id = new global::System.Data.DataColumn("Sequence_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSequence_unit_Id);
				// The text (the file ID) is required, but Seq_ID may be missing;
				// Sequence_File_IDRow offers IsSeq_IDNull for that case.
				this.columnSequence_File_ID_text.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Sequence_File_IDRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Sequence_File_IDRow);
			}
		}
		
		/// <summary>
		/// A &lt;Interleaved_unit&gt; element: Group_ID, a Seamless_Angle_Change flag, and
		/// Interleaved_File_ID child rows.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_unitDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnGroup_ID;
			
			private global::System.Data.DataColumn columnSeamless_Angle_Change;
			
			private global::System.Data.DataColumn columnInterleaved_unit_Id;
			
			private global::System.Data.DataColumn columnPhysical_dir_struct_Id;
			
			internal Interleaved_unitDataTable() {
				this.TableName = "Interleaved_unit";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Group_IDColumn {
				get {
					return this.columnGroup_ID;
				}
			}
			
			internal global::System.Data.DataColumn Seamless_Angle_ChangeColumn {
				get {
					return this.columnSeamless_Angle_Change;
				}
			}
			
			internal global::System.Data.DataColumn Interleaved_unit_IdColumn {
				get {
					return this.columnInterleaved_unit_Id;
				}
			}
			
			internal global::System.Data.DataColumn Physical_dir_struct_IdColumn {
				get {
					return this.columnPhysical_dir_struct_Id;
				}
			}
			
			internal void InitVars() {
				this.columnGroup_ID = base.Columns["Group_ID"];
				this.columnSeamless_Angle_Change = base.Columns["Seamless_Angle_Change"];
				this.columnInterleaved_unit_Id = base.Columns["Interleaved_unit_Id"];
				this.columnPhysical_dir_struct_Id = base.Columns["Physical_dir_struct_Id"];
			}
			
			private void InitClass() {
				this.columnGroup_ID = new global::System.Data.DataColumn("Group_ID", typeof(int), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnGroup_ID);
				// A bool column, so the element's text is converted as a boolean. A missing flag
				// makes the row accessor throw unless IsSeamless_Angle_ChangeNull is tested first.
				this.columnSeamless_Angle_Change = new global::System.Data.DataColumn("Seamless_Angle_Change", typeof(bool), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSeamless_Angle_Change);
				// Hidden AutoIncrement key that the Interleaved_File_ID children store.
				this.columnInterleaved_unit_Id = new global::System.Data.DataColumn("Interleaved_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnInterleaved_unit_Id);
				this.columnPhysical_dir_struct_Id = new global::System.Data.DataColumn("Physical_dir_struct_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnPhysical_dir_struct_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnInterleaved_unit_Id}, true));
				this.columnInterleaved_unit_Id.AutoIncrement = true;
				this.columnInterleaved_unit_Id.AllowDBNull = false;
				this.columnInterleaved_unit_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Interleaved_unitRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Interleaved_unitRow);
			}
		}
		
		/// <summary>
		/// Same shape as Sequence_File_ID: an optional Seq_ID attribute and a required file ID as
		/// the element text.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_File_IDDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnSeq_ID;
			
			private global::System.Data.DataColumn columnInterleaved_File_ID_text;
			
			private global::System.Data.DataColumn columnInterleaved_unit_Id;
			
			internal Interleaved_File_IDDataTable() {
				this.TableName = "Interleaved_File_ID";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Seq_IDColumn {
				get {
					return this.columnSeq_ID;
				}
			}
			
			internal global::System.Data.DataColumn Interleaved_File_ID_textColumn {
				get {
					return this.columnInterleaved_File_ID_text;
				}
			}
			
			internal global::System.Data.DataColumn Interleaved_unit_IdColumn {
				get {
					return this.columnInterleaved_unit_Id;
				}
			}
			
			internal void InitVars() {
				this.columnSeq_ID = base.Columns["Seq_ID"];
				this.columnInterleaved_File_ID_text = base.Columns["Interleaved_File_ID_text"];
				this.columnInterleaved_unit_Id = base.Columns["Interleaved_unit_Id"];
			}
			
			private void InitClass() {
				this.columnSeq_ID = new global::System.Data.DataColumn("Seq_ID", typeof(uint), null, global::System.Data.MappingType.Attribute);
				base.Columns.Add(this.columnSeq_ID);
				// SimpleContent: the uint file ID is the element's own text, for example 12 in
				// <Interleaved_File_ID>12</Interleaved_File_ID>.
				this.columnInterleaved_File_ID_text = new global::System.Data.DataColumn("Interleaved_File_ID_text", typeof(uint), null, global::System.Data.MappingType.SimpleContent);
				base.Columns.Add(this.columnInterleaved_File_ID_text);
				this.columnInterleaved_unit_Id = new global::System.Data.DataColumn("Interleaved_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnInterleaved_unit_Id);
				this.columnInterleaved_File_ID_text.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Interleaved_File_IDRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Interleaved_File_IDRow);
			}
		}
		
		/// <summary>
		/// Has no XML values of its own. Its rows group Previous rows and are counted and indexed
		/// by callers.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Seamless_connection_unitDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnSeamless_connection_unit_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Seamless_connection_unitDataTable() {
				this.TableName = "Seamless_connection_unit";
				this.InitClass();
			}
			
			/// <summary>
			/// Shorthand for Rows.Count, so a caller can loop from 0 to Count-1 with the indexer.
			/// </summary>
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			
			internal global::System.Data.DataColumn Seamless_connection_unit_IdColumn {
				get {
					return this.columnSeamless_connection_unit_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Seamless_connection_unitRow this[int index] {
				get {
					return ((Seamless_connection_unitRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnSeamless_connection_unit_Id = base.Columns["Seamless_connection_unit_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnSeamless_connection_unit_Id = new global::System.Data.DataColumn("Seamless_connection_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSeamless_connection_unit_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnSeamless_connection_unit_Id}, true));
				this.columnSeamless_connection_unit_Id.AutoIncrement = true;
				this.columnSeamless_connection_unit_Id.AllowDBNull = false;
				this.columnSeamless_connection_unit_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Seamless_connection_unitRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Seamless_connection_unitRow);
			}
		}
		
		/// <summary>
		/// One &lt;Previous&gt; element: a required File_ID and any number of Current_File_ID
		/// children.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class PreviousDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFile_ID;
			
			private global::System.Data.DataColumn columnPrevious_Id;
			
			private global::System.Data.DataColumn columnSeamless_connection_unit_Id;
			
			internal PreviousDataTable() {
				this.TableName = "Previous";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn File_IDColumn {
				get {
					return this.columnFile_ID;
				}
			}
			
			internal global::System.Data.DataColumn Previous_IdColumn {
				get {
					return this.columnPrevious_Id;
				}
			}
			
			internal global::System.Data.DataColumn Seamless_connection_unit_IdColumn {
				get {
					return this.columnSeamless_connection_unit_Id;
				}
			}
			
			internal void InitVars() {
				this.columnFile_ID = base.Columns["File_ID"];
				this.columnPrevious_Id = base.Columns["Previous_Id"];
				this.columnSeamless_connection_unit_Id = base.Columns["Seamless_connection_unit_Id"];
			}
			
			private void InitClass() {
				this.columnFile_ID = new global::System.Data.DataColumn("File_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFile_ID);
				// Hidden key of the Previous row. Example:
				// <Previous><File_ID>4</File_ID><Current_File_ID>5</Current_File_ID><Current_File_ID>6</Current_File_ID></Previous>
				// gives one row with File_ID 4, and two child rows, 5 and 6, that both hold this
				// key.
				this.columnPrevious_Id = new global::System.Data.DataColumn("Previous_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnPrevious_Id);
				this.columnSeamless_connection_unit_Id = new global::System.Data.DataColumn("Seamless_connection_unit_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSeamless_connection_unit_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnPrevious_Id}, true));
				this.columnPrevious_Id.AutoIncrement = true;
				this.columnPrevious_Id.AllowDBNull = false;
				this.columnPrevious_Id.Unique = true;
				// File_ID is required, so PreviousRow.File_ID casts without a null test.
				this.columnFile_ID.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new PreviousRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(PreviousRow);
			}
		}
		
		/// <summary>
		/// Each row is the text of one &lt;Current_File_ID&gt; element plus the key of its Previous
		/// parent. It has no key of its own.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Current_File_IDDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnCurrent_File_ID_text;
			
			private global::System.Data.DataColumn columnPrevious_Id;
			
			internal Current_File_IDDataTable() {
				this.TableName = "Current_File_ID";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Current_File_ID_textColumn {
				get {
					return this.columnCurrent_File_ID_text;
				}
			}
			
			internal global::System.Data.DataColumn Previous_IdColumn {
				get {
					return this.columnPrevious_Id;
				}
			}
			
			internal void InitVars() {
				this.columnCurrent_File_ID_text = base.Columns["Current_File_ID_text"];
				this.columnPrevious_Id = base.Columns["Previous_Id"];
			}
			
			private void InitClass() {
				this.columnCurrent_File_ID_text = new global::System.Data.DataColumn("Current_File_ID_text", typeof(uint), null, global::System.Data.MappingType.SimpleContent);
				base.Columns.Add(this.columnCurrent_File_ID_text);
				this.columnPrevious_Id = new global::System.Data.DataColumn("Previous_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnPrevious_Id);
				// The text is required, so Current_File_IDRow reads it with a plain cast.
				this.columnCurrent_File_ID_text.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Current_File_IDRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Current_File_IDRow);
			}
		}
		
		/// <summary>
		/// Each row is one layer break. The file ID it breaks before is optional, and the row is
		/// the parent of the clips listed in M2TSFile.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_breakDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnbreak_before_File_ID;
			
			private global::System.Data.DataColumn columnLayer_break_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Layer_breakDataTable() {
				this.TableName = "Layer_break";
				this.InitClass();
			}
			
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			
			internal global::System.Data.DataColumn break_before_File_IDColumn {
				get {
					return this.columnbreak_before_File_ID;
				}
			}
			
			internal global::System.Data.DataColumn Layer_break_IdColumn {
				get {
					return this.columnLayer_break_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Layer_breakRow this[int index] {
				get {
					return ((Layer_breakRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnbreak_before_File_ID = base.Columns["break_before_File_ID"];
				this.columnLayer_break_Id = base.Columns["Layer_break_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				// Not marked non-null, so Layer_breakRow pairs its accessor with
				// Isbreak_before_File_IDNull.
				this.columnbreak_before_File_ID = new global::System.Data.DataColumn("break_before_File_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnbreak_before_File_ID);
				// Hidden AutoIncrement key that M2TSFile rows copy into their own Layer_break_Id
				// column.
				this.columnLayer_break_Id = new global::System.Data.DataColumn("Layer_break_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnLayer_break_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnLayer_break_Id}, true));
				this.columnLayer_break_Id.AutoIncrement = true;
				this.columnLayer_break_Id.AllowDBNull = false;
				this.columnLayer_break_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Layer_breakRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Layer_breakRow);
			}
		}
		
		/// <summary>
		/// One clip of a layer break: its file ID, STC id, break PTS and an optional
		/// Permission_scope, all uint.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class M2TSFileDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFile_ID;
			
			private global::System.Data.DataColumn columnstc_id;
			
			private global::System.Data.DataColumn columnLayer_break_PTS;
			
			private global::System.Data.DataColumn columnPermission_scope;
			
			private global::System.Data.DataColumn columnLayer_break_Id;
			
			internal M2TSFileDataTable() {
				this.TableName = "M2TSFile";
				this.InitClass();
			}
			
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			
			internal global::System.Data.DataColumn File_IDColumn {
				get {
					return this.columnFile_ID;
				}
			}
			
			internal global::System.Data.DataColumn stc_idColumn {
				get {
					return this.columnstc_id;
				}
			}
			
			internal global::System.Data.DataColumn Layer_break_PTSColumn {
				get {
					return this.columnLayer_break_PTS;
				}
			}
			
			internal global::System.Data.DataColumn Permission_scopeColumn {
				get {
					return this.columnPermission_scope;
				}
			}
			
			internal global::System.Data.DataColumn Layer_break_IdColumn {
				get {
					return this.columnLayer_break_Id;
				}
			}
			
			public M2TSFileRow this[int index] {
				get {
					return ((M2TSFileRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnFile_ID = base.Columns["File_ID"];
				this.columnstc_id = base.Columns["stc_id"];
				this.columnLayer_break_PTS = base.Columns["Layer_break_PTS"];
				this.columnPermission_scope = base.Columns["Permission_scope"];
				this.columnLayer_break_Id = base.Columns["Layer_break_Id"];
			}
			
			private void InitClass() {
				this.columnFile_ID = new global::System.Data.DataColumn("File_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFile_ID);
				this.columnstc_id = new global::System.Data.DataColumn("stc_id", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnstc_id);
				this.columnLayer_break_PTS = new global::System.Data.DataColumn("Layer_break_PTS", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnLayer_break_PTS);
				this.columnPermission_scope = new global::System.Data.DataColumn("Permission_scope", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPermission_scope);
				// Holds the parent's key; the column has no unique constraint, because several
				// clips may belong to one break. The table has no key of its own.
				this.columnLayer_break_Id = new global::System.Data.DataColumn("Layer_break_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnLayer_break_Id);
				// These three columns are required; Permission_scope is not, so only it has an
				// IsNull test in M2TSFileRow.
				this.columnFile_ID.AllowDBNull = false;
				this.columnstc_id.AllowDBNull = false;
				this.columnLayer_break_PTS.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new M2TSFileRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(M2TSFileRow);
			}
		}
		
		/// <summary>
		/// Each row holds one required Layer_max_size and the link to its FSDescriptor row, and
		/// nothing nests under it.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_InfoDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnLayer_max_size;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Layer_InfoDataTable() {
				this.TableName = "Layer_Info";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Layer_max_sizeColumn {
				get {
					return this.columnLayer_max_size;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Layer_InfoRow this[int index] {
				get {
					return ((Layer_InfoRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnLayer_max_size = base.Columns["Layer_max_size"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnLayer_max_size = new global::System.Data.DataColumn("Layer_max_size", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnLayer_max_size);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				this.columnLayer_max_size.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Layer_InfoRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Layer_InfoRow);
			}
		}
		
		/// <summary>
		/// Each row holds one required file ID before which the metadata mirror is placed.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Metadata_mirrorDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnmirror_before_File_ID;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal Metadata_mirrorDataTable() {
				this.TableName = "Metadata_mirror";
				this.InitClass();
			}
			
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			
			internal global::System.Data.DataColumn mirror_before_File_IDColumn {
				get {
					return this.columnmirror_before_File_ID;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public Metadata_mirrorRow this[int index] {
				get {
					return ((Metadata_mirrorRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnmirror_before_File_ID = base.Columns["mirror_before_File_ID"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnmirror_before_File_ID = new global::System.Data.DataColumn("mirror_before_File_ID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnmirror_before_File_ID);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				// Required, so Metadata_mirrorRow reads it with a plain cast.
				this.columnmirror_before_File_ID.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new Metadata_mirrorRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(Metadata_mirrorRow);
			}
		}
		
		/// <summary>
		/// Output file paths as child elements. All eight are optional strings and read as "" when
		/// missing.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class FS_OutputFilenameDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFile_addr_map;
			
			private global::System.Data.DataColumn columnPIC_info_mux;
			
			private global::System.Data.DataColumn columnIMAGE;
			
			private global::System.Data.DataColumn columnMDC_IMAGE;
			
			private global::System.Data.DataColumn columnIMAGE_0;
			
			private global::System.Data.DataColumn columnMDC_IMAGE_0;
			
			private global::System.Data.DataColumn columnIMAGE_1;
			
			private global::System.Data.DataColumn columnMDC_IMAGE_1;
			
			private global::System.Data.DataColumn columnFS_OutputFilename_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal FS_OutputFilenameDataTable() {
				this.TableName = "FS_OutputFilename";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn File_addr_mapColumn {
				get {
					return this.columnFile_addr_map;
				}
			}
			
			internal global::System.Data.DataColumn PIC_info_muxColumn {
				get {
					return this.columnPIC_info_mux;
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
			
			internal global::System.Data.DataColumn FS_OutputFilename_IdColumn {
				get {
					return this.columnFS_OutputFilename_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public FS_OutputFilenameRow this[int index] {
				get {
					return ((FS_OutputFilenameRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnFile_addr_map = base.Columns["File_addr_map"];
				this.columnPIC_info_mux = base.Columns["PIC_info_mux"];
				this.columnIMAGE = base.Columns["IMAGE"];
				this.columnMDC_IMAGE = base.Columns["MDC_IMAGE"];
				this.columnIMAGE_0 = base.Columns["IMAGE_0"];
				this.columnMDC_IMAGE_0 = base.Columns["MDC_IMAGE_0"];
				this.columnIMAGE_1 = base.Columns["IMAGE_1"];
				this.columnMDC_IMAGE_1 = base.Columns["MDC_IMAGE_1"];
				this.columnFS_OutputFilename_Id = base.Columns["FS_OutputFilename_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnFile_addr_map = new global::System.Data.DataColumn("File_addr_map", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFile_addr_map);
				this.columnPIC_info_mux = new global::System.Data.DataColumn("PIC_info_mux", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnPIC_info_mux);
				this.columnIMAGE = new global::System.Data.DataColumn("IMAGE", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnIMAGE);
				this.columnMDC_IMAGE = new global::System.Data.DataColumn("MDC_IMAGE", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMDC_IMAGE);
				this.columnIMAGE_0 = new global::System.Data.DataColumn("IMAGE_0", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnIMAGE_0);
				this.columnMDC_IMAGE_0 = new global::System.Data.DataColumn("MDC_IMAGE_0", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMDC_IMAGE_0);
				this.columnIMAGE_1 = new global::System.Data.DataColumn("IMAGE_1", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnIMAGE_1);
				this.columnMDC_IMAGE_1 = new global::System.Data.DataColumn("MDC_IMAGE_1", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnMDC_IMAGE_1);
				// Hidden AutoIncrement key, the parent key of both filename child tables declared
				// below.
				this.columnFS_OutputFilename_Id = new global::System.Data.DataColumn("FS_OutputFilename_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFS_OutputFilename_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnFS_OutputFilename_Id}, true));
				this.columnFS_OutputFilename_Id.AutoIncrement = true;
				this.columnFS_OutputFilename_Id.AllowDBNull = false;
				this.columnFS_OutputFilename_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new FS_OutputFilenameRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(FS_OutputFilenameRow);
			}
		}
		
		/// <summary>
		/// Child of FS_OutputFilename: CP_TBL, CP_TBL_0 and CP_TBL_1, then UCD, UCD_0 and UCD_1,
		/// all optional strings.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class SonyCMF_FilenameDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnCP_TBL;
			
			private global::System.Data.DataColumn columnCP_TBL_0;
			
			private global::System.Data.DataColumn columnCP_TBL_1;
			
			private global::System.Data.DataColumn columnUCD;
			
			private global::System.Data.DataColumn columnUCD_0;
			
			private global::System.Data.DataColumn columnUCD_1;
			
			private global::System.Data.DataColumn columnFS_OutputFilename_Id;
			
			internal SonyCMF_FilenameDataTable() {
				this.TableName = "SonyCMF_Filename";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn CP_TBLColumn {
				get {
					return this.columnCP_TBL;
				}
			}
			
			internal global::System.Data.DataColumn CP_TBL_0Column {
				get {
					return this.columnCP_TBL_0;
				}
			}
			
			internal global::System.Data.DataColumn CP_TBL_1Column {
				get {
					return this.columnCP_TBL_1;
				}
			}
			
			internal global::System.Data.DataColumn UCDColumn {
				get {
					return this.columnUCD;
				}
			}
			
			internal global::System.Data.DataColumn UCD_0Column {
				get {
					return this.columnUCD_0;
				}
			}
			
			internal global::System.Data.DataColumn UCD_1Column {
				get {
					return this.columnUCD_1;
				}
			}
			
			internal global::System.Data.DataColumn FS_OutputFilename_IdColumn {
				get {
					return this.columnFS_OutputFilename_Id;
				}
			}
			
			internal void InitVars() {
				this.columnCP_TBL = base.Columns["CP_TBL"];
				this.columnCP_TBL_0 = base.Columns["CP_TBL_0"];
				this.columnCP_TBL_1 = base.Columns["CP_TBL_1"];
				this.columnUCD = base.Columns["UCD"];
				this.columnUCD_0 = base.Columns["UCD_0"];
				this.columnUCD_1 = base.Columns["UCD_1"];
				this.columnFS_OutputFilename_Id = base.Columns["FS_OutputFilename_Id"];
			}
			
			private void InitClass() {
				this.columnCP_TBL = new global::System.Data.DataColumn("CP_TBL", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCP_TBL);
				this.columnCP_TBL_0 = new global::System.Data.DataColumn("CP_TBL_0", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCP_TBL_0);
				this.columnCP_TBL_1 = new global::System.Data.DataColumn("CP_TBL_1", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCP_TBL_1);
				this.columnUCD = new global::System.Data.DataColumn("UCD", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnUCD);
				this.columnUCD_0 = new global::System.Data.DataColumn("UCD_0", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnUCD_0);
				this.columnUCD_1 = new global::System.Data.DataColumn("UCD_1", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnUCD_1);
				// The parent's key. The table has no key of its own and no constraint.
				this.columnFS_OutputFilename_Id = new global::System.Data.DataColumn("FS_OutputFilename_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFS_OutputFilename_Id);
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new SonyCMF_FilenameRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(SonyCMF_FilenameRow);
			}
		}
		
		/// <summary>
		/// Child of FS_OutputFilename with three optional paths: BDCMF, FAI and UCD.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class BDCMF_FilenameDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnBDCMF;
			
			private global::System.Data.DataColumn columnFAI;
			
			private global::System.Data.DataColumn columnUCD;
			
			private global::System.Data.DataColumn columnFS_OutputFilename_Id;
			
			internal BDCMF_FilenameDataTable() {
				this.TableName = "BDCMF_Filename";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn BDCMFColumn {
				get {
					return this.columnBDCMF;
				}
			}
			
			internal global::System.Data.DataColumn FAIColumn {
				get {
					return this.columnFAI;
				}
			}
			
			internal global::System.Data.DataColumn UCDColumn {
				get {
					return this.columnUCD;
				}
			}
			
			internal global::System.Data.DataColumn FS_OutputFilename_IdColumn {
				get {
					return this.columnFS_OutputFilename_Id;
				}
			}
			
			internal void InitVars() {
				this.columnBDCMF = base.Columns["BDCMF"];
				this.columnFAI = base.Columns["FAI"];
				this.columnUCD = base.Columns["UCD"];
				this.columnFS_OutputFilename_Id = base.Columns["FS_OutputFilename_Id"];
			}
			
			private void InitClass() {
				this.columnBDCMF = new global::System.Data.DataColumn("BDCMF", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnBDCMF);
				this.columnFAI = new global::System.Data.DataColumn("FAI", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFAI);
				this.columnUCD = new global::System.Data.DataColumn("UCD", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnUCD);
				this.columnFS_OutputFilename_Id = new global::System.Data.DataColumn("FS_OutputFilename_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFS_OutputFilename_Id);
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new BDCMF_FilenameRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(BDCMF_FilenameRow);
			}
		}
		
		/// <summary>
		/// Holds only its key and the FSDescriptor link. It has a Count and an indexer, so callers
		/// can walk its rows and then read their copy protection children.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class CP_InfoDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnCP_Info_Id;
			
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			internal CP_InfoDataTable() {
				this.TableName = "CP_Info";
				this.InitClass();
			}
			
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			
			internal global::System.Data.DataColumn CP_Info_IdColumn {
				get {
					return this.columnCP_Info_Id;
				}
			}
			
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			public CP_InfoRow this[int index] {
				get {
					return ((CP_InfoRow)(this.Rows[index]));
				}
			}
			
			internal void InitVars() {
				this.columnCP_Info_Id = base.Columns["CP_Info_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			private void InitClass() {
				this.columnCP_Info_Id = new global::System.Data.DataColumn("CP_Info_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnCP_Info_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				// Primary key from 0 upward, stored by each child row of both copy protection info
				// tables in its CP_Info_Id column.
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnCP_Info_Id}, true));
				this.columnCP_Info_Id.AutoIncrement = true;
				this.columnCP_Info_Id.AllowDBNull = false;
				this.columnCP_Info_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new CP_InfoRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(CP_InfoRow);
			}
		}
		
		/// <summary>
		/// Copy protection values read from child elements. Only the hidden keys are typed int; the
		/// value columns have their own types set below.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class SonyCMF_CP_InfoDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnBus_Encryption_Enabled;
			
			private global::System.Data.DataColumn columnVersion;
			
			private global::System.Data.DataColumn columnBCA_Flag;
			
			private global::System.Data.DataColumn columnCP_mode;
			
			private global::System.Data.DataColumn columnUnique_ID;
			
			private global::System.Data.DataColumn columnRegion_Code;
			
			private global::System.Data.DataColumn columnLayer_Size;
			
			private global::System.Data.DataColumn columnSonyCMF_CP_Info_Id;
			
			private global::System.Data.DataColumn columnCP_Info_Id;
			
			internal SonyCMF_CP_InfoDataTable() {
				this.TableName = "SonyCMF_CP_Info";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Bus_Encryption_EnabledColumn {
				get {
					return this.columnBus_Encryption_Enabled;
				}
			}
			
			internal global::System.Data.DataColumn VersionColumn {
				get {
					return this.columnVersion;
				}
			}
			
			internal global::System.Data.DataColumn BCA_FlagColumn {
				get {
					return this.columnBCA_Flag;
				}
			}
			
			internal global::System.Data.DataColumn CP_modeColumn {
				get {
					return this.columnCP_mode;
				}
			}
			
			internal global::System.Data.DataColumn Unique_IDColumn {
				get {
					return this.columnUnique_ID;
				}
			}
			
			internal global::System.Data.DataColumn Region_CodeColumn {
				get {
					return this.columnRegion_Code;
				}
			}
			
			internal global::System.Data.DataColumn Layer_SizeColumn {
				get {
					return this.columnLayer_Size;
				}
			}
			
			internal global::System.Data.DataColumn SonyCMF_CP_Info_IdColumn {
				get {
					return this.columnSonyCMF_CP_Info_Id;
				}
			}
			
			internal global::System.Data.DataColumn CP_Info_IdColumn {
				get {
					return this.columnCP_Info_Id;
				}
			}
			
			internal void InitVars() {
				this.columnBus_Encryption_Enabled = base.Columns["Bus_Encryption_Enabled"];
				this.columnVersion = base.Columns["Version"];
				this.columnBCA_Flag = base.Columns["BCA_Flag"];
				this.columnCP_mode = base.Columns["CP_mode"];
				this.columnUnique_ID = base.Columns["Unique_ID"];
				this.columnRegion_Code = base.Columns["Region_Code"];
				this.columnLayer_Size = base.Columns["Layer_Size"];
				this.columnSonyCMF_CP_Info_Id = base.Columns["SonyCMF_CP_Info_Id"];
				this.columnCP_Info_Id = base.Columns["CP_Info_Id"];
			}
			
			private void InitClass() {
				// The value columns are all optional: nothing here sets AllowDBNull to false, so
				// each value-type accessor in the row needs its IsNull test.
				this.columnBus_Encryption_Enabled = new global::System.Data.DataColumn("Bus_Encryption_Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnBus_Encryption_Enabled);
				this.columnVersion = new global::System.Data.DataColumn("Version", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnVersion);
				// BCA_Flag, CP_mode and Region_Code are byte columns, so their XML values must fit
				// in 0..255.
				this.columnBCA_Flag = new global::System.Data.DataColumn("BCA_Flag", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnBCA_Flag);
				this.columnCP_mode = new global::System.Data.DataColumn("CP_mode", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCP_mode);
				this.columnUnique_ID = new global::System.Data.DataColumn("Unique_ID", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnUnique_ID);
				this.columnRegion_Code = new global::System.Data.DataColumn("Region_Code", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnRegion_Code);
				// uint column: Layer_Size must be a whole number from 0 to 4,294,967,295.
				this.columnLayer_Size = new global::System.Data.DataColumn("Layer_Size", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnLayer_Size);
				// Hidden AutoIncrement key that CPS_File rows copy into their own column of the
				// same name. CP_Info_Id, added next, holds the parent's key.
				this.columnSonyCMF_CP_Info_Id = new global::System.Data.DataColumn("SonyCMF_CP_Info_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSonyCMF_CP_Info_Id);
				this.columnCP_Info_Id = new global::System.Data.DataColumn("CP_Info_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnCP_Info_Id);
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnSonyCMF_CP_Info_Id}, true));
				this.columnSonyCMF_CP_Info_Id.AutoIncrement = true;
				this.columnSonyCMF_CP_Info_Id.AllowDBNull = false;
				this.columnSonyCMF_CP_Info_Id.Unique = true;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new SonyCMF_CP_InfoRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(SonyCMF_CP_InfoRow);
			}
		}
		
		/// <summary>
		/// One file under copy protection: its FileID and CPS_Unit_No are required, and the SKB,
		/// segment and variation numbers and the plain-file flag are optional.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class CPS_FileDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnFileID;
			
			private global::System.Data.DataColumn columnCPS_Unit_No;
			
			private global::System.Data.DataColumn columnSKB_No;
			
			private global::System.Data.DataColumn columnSegment_No;
			
			private global::System.Data.DataColumn columnVariation_No;
			
			private global::System.Data.DataColumn columnIs_Plain_File;
			
			private global::System.Data.DataColumn columnSonyCMF_CP_Info_Id;
			
			internal CPS_FileDataTable() {
				this.TableName = "CPS_File";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn FileIDColumn {
				get {
					return this.columnFileID;
				}
			}
			
			internal global::System.Data.DataColumn CPS_Unit_NoColumn {
				get {
					return this.columnCPS_Unit_No;
				}
			}
			
			internal global::System.Data.DataColumn SKB_NoColumn {
				get {
					return this.columnSKB_No;
				}
			}
			
			internal global::System.Data.DataColumn Segment_NoColumn {
				get {
					return this.columnSegment_No;
				}
			}
			
			internal global::System.Data.DataColumn Variation_NoColumn {
				get {
					return this.columnVariation_No;
				}
			}
			
			internal global::System.Data.DataColumn Is_Plain_FileColumn {
				get {
					return this.columnIs_Plain_File;
				}
			}
			
			internal global::System.Data.DataColumn SonyCMF_CP_Info_IdColumn {
				get {
					return this.columnSonyCMF_CP_Info_Id;
				}
			}
			
			internal void InitVars() {
				this.columnFileID = base.Columns["FileID"];
				this.columnCPS_Unit_No = base.Columns["CPS_Unit_No"];
				this.columnSKB_No = base.Columns["SKB_No"];
				this.columnSegment_No = base.Columns["Segment_No"];
				this.columnVariation_No = base.Columns["Variation_No"];
				this.columnIs_Plain_File = base.Columns["Is_Plain_File"];
				this.columnSonyCMF_CP_Info_Id = base.Columns["SonyCMF_CP_Info_Id"];
			}
			
			private void InitClass() {
				this.columnFileID = new global::System.Data.DataColumn("FileID", typeof(uint), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnFileID);
				// ushort column, so CPS_Unit_No must fit in 0..65535.
				this.columnCPS_Unit_No = new global::System.Data.DataColumn("CPS_Unit_No", typeof(ushort), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCPS_Unit_No);
				// SKB_No, Segment_No and Variation_No are bytes limited to 0..255. Is_Plain_File
				// is a boolean.
				this.columnSKB_No = new global::System.Data.DataColumn("SKB_No", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSKB_No);
				this.columnSegment_No = new global::System.Data.DataColumn("Segment_No", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSegment_No);
				this.columnVariation_No = new global::System.Data.DataColumn("Variation_No", typeof(byte), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnVariation_No);
				this.columnIs_Plain_File = new global::System.Data.DataColumn("Is_Plain_File", typeof(bool), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnIs_Plain_File);
				this.columnSonyCMF_CP_Info_Id = new global::System.Data.DataColumn("SonyCMF_CP_Info_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnSonyCMF_CP_Info_Id);
				// The two required columns, which CPS_FileRow reads with a plain cast.
				this.columnFileID.AllowDBNull = false;
				this.columnCPS_Unit_No.AllowDBNull = false;
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new CPS_FileRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(CPS_FileRow);
			}
		}
		
		/// <summary>
		/// A second child of CP_Info: an optional flag and two optional strings. The table has no
		/// key, so nothing nests under it.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class BDCMF_CP_InfoDataTable : global::System.Data.DataTable {
			
			private global::System.Data.DataColumn columnBus_Encryption_Enabled;
			
			private global::System.Data.DataColumn columnCMF_Version;
			
			private global::System.Data.DataColumn columnCMF_Type;
			
			private global::System.Data.DataColumn columnCP_Info_Id;
			
			internal BDCMF_CP_InfoDataTable() {
				this.TableName = "BDCMF_CP_Info";
				this.InitClass();
			}
			
			internal global::System.Data.DataColumn Bus_Encryption_EnabledColumn {
				get {
					return this.columnBus_Encryption_Enabled;
				}
			}
			
			internal global::System.Data.DataColumn CMF_VersionColumn {
				get {
					return this.columnCMF_Version;
				}
			}
			
			internal global::System.Data.DataColumn CMF_TypeColumn {
				get {
					return this.columnCMF_Type;
				}
			}
			
			internal global::System.Data.DataColumn CP_Info_IdColumn {
				get {
					return this.columnCP_Info_Id;
				}
			}
			
			internal void InitVars() {
				this.columnBus_Encryption_Enabled = base.Columns["Bus_Encryption_Enabled"];
				this.columnCMF_Version = base.Columns["CMF_Version"];
				this.columnCMF_Type = base.Columns["CMF_Type"];
				this.columnCP_Info_Id = base.Columns["CP_Info_Id"];
			}
			
			private void InitClass() {
				this.columnBus_Encryption_Enabled = new global::System.Data.DataColumn("Bus_Encryption_Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnBus_Encryption_Enabled);
				this.columnCMF_Version = new global::System.Data.DataColumn("CMF_Version", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCMF_Version);
				this.columnCMF_Type = new global::System.Data.DataColumn("CMF_Type", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCMF_Type);
				this.columnCP_Info_Id = new global::System.Data.DataColumn("CP_Info_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnCP_Info_Id);
			}
			
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new BDCMF_CP_InfoRow(builder);
			}
			
			protected override global::System.Type GetRowType() {
				return typeof(BDCMF_CP_InfoRow);
			}
		}
		
		/// <summary>
		/// Declares no column accessors. Values of this row could only be read through the base
		/// DataRow indexer by column name.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class ForBDCMFCreatorRow : global::System.Data.DataRow {
			
			internal ForBDCMFCreatorRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
		}
		
		/// <summary>
		/// Like ForBDCMFCreatorRow: only the constructor the table's NewRowFromBuilder needs.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class ApplicationInfoRow : global::System.Data.DataRow {
			
			internal ApplicationInfoRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
		}
		
		// A missing value reads as null: CAllocator.SetVolumeInfo tests each string for null.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class VolumeRow : global::System.Data.DataRow {
			
			/// <summary>
			/// The typed table is cached by the constructor, so each accessor can reach its column
			/// field without casting Table again.
			/// </summary>
			private VolumeDataTable tableVolume;
			
			internal VolumeRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableVolume = ((VolumeDataTable)(this.Table));
			}
			
			public string Volume_ID {
				get {
					// Missing strings come back as null rather than as DBNull.
					if (this.IsNull(this.tableVolume.Volume_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Volume_IDColumn]));
				}
			}
			
			public string Volume_Set_ID {
				get {
					if (this.IsNull(this.tableVolume.Volume_Set_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Volume_Set_IDColumn]));
				}
			}
			
			public string Application_ID {
				get {
					if (this.IsNull(this.tableVolume.Application_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Application_IDColumn]));
				}
			}
			
			public string Implementation_ID {
				get {
					if (this.IsNull(this.tableVolume.Implementation_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Implementation_IDColumn]));
				}
			}
			
			public string Implementation_Use {
				get {
					if (this.IsNull(this.tableVolume.Implementation_UseColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Implementation_UseColumn]));
				}
			}
			
			public string Logical_Volume_ID {
				get {
					if (this.IsNull(this.tableVolume.Logical_Volume_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.Logical_Volume_IDColumn]));
				}
			}
			
			public string File_Set_ID {
				get {
					if (this.IsNull(this.tableVolume.File_Set_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableVolume.File_Set_IDColumn]));
				}
			}
			
			/// <summary>
			/// No null fallback here. A missing date makes the cast fail with InvalidCastException,
			/// which is rethrown as StrongTypingException, so callers test
			/// IsRecording_date_timeNull first.
			/// </summary>
			public global::System.DateTime Recording_date_time {
				get {
					try {
						return ((global::System.DateTime)(this[this.tableVolume.Recording_date_timeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Recording_date_time\' in table \'Volume\' is DBNull.", e);
					}
				}
			}
			
			public bool IsRecording_date_timeNull() {
				return this.IsNull(this.tableVolume.Recording_date_timeColumn);
			}
		}
		
		public partial class Logical_dir_structRow : global::System.Data.DataRow {
			
			/// <summary>
			/// The only member here. Unlike the other row types, this class is partial and has no
			/// DebuggerStepThrough attribute.
			/// </summary>
			internal Logical_dir_structRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
		}
		
		// Dir_ID, Parent_Dir_ID (0 = the root) and Name: the arguments of CAllocator.AddLogicalDirectory.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class directoryRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table, so the accessors reach the column fields directly.
			/// </summary>
			private directoryDataTable tabledirectory;
			
			internal directoryRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tabledirectory = ((directoryDataTable)(this.Table));
			}
			
			/// <summary>
			/// Plain cast: the column is non-null, so DBNull cannot occur here.
			/// </summary>
			public uint Dir_ID {
				get {
					return ((uint)(this[this.tabledirectory.Dir_IDColumn]));
				}
			}
			
			public uint Parent_Dir_ID {
				get {
					return ((uint)(this[this.tabledirectory.Parent_Dir_IDColumn]));
				}
			}
			
			public string Name {
				get {
					return ((string)(this[this.tabledirectory.NameColumn]));
				}
			}
			
			/// <summary>
			/// Finds the relation by name in this table's ChildRelations and returns this
			/// directory's File_entry rows; the array is empty when the directory has no files.
			/// </summary>
			public File_entryRow[] GetFile_entryRows() {
				return ((File_entryRow[])(this.GetChildRows(this.Table.ChildRelations["directory_File_entry"])));
			}
		}
		
		// Name and IMF_folder (the clip's IMF folder; null when absent) go to CAllocator.AddLogicalFile with
		// File_ID and Sourcepath.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class File_entryRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table, set once in the constructor from Table.
			/// </summary>
			private File_entryDataTable tableFile_entry;
			
			internal File_entryRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableFile_entry = ((File_entryDataTable)(this.Table));
			}
			
			public uint File_ID {
				get {
					// Plain casts for the three required columns. Only IMF_folder below tests for
					// null.
					return ((uint)(this[this.tableFile_entry.File_IDColumn]));
				}
			}
			
			public string Name {
				get {
					return ((string)(this[this.tableFile_entry.NameColumn]));
				}
			}
			
			public string Sourcepath {
				get {
					return ((string)(this[this.tableFile_entry.SourcepathColumn]));
				}
			}
			
			public string IMF_folder {
				get {
					if (this.IsNull(this.tableFile_entry.IMF_folderColumn)) {
						return null;
					}
					return ((string)(this[this.tableFile_entry.IMF_folderColumn]));
				}
			}
		}
		
		/// <summary>
		/// Declares no accessors; the table behind it holds only the parent key.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class File_attributesRow : global::System.Data.DataRow {
			
			internal File_attributesRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Physical_dir_structRow : global::System.Data.DataRow {
			
			internal Physical_dir_structRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
			
			/// <summary>
			/// Sequence units and interleaved units are separate child tables of the same row, so a
			/// caller needs both calls to see every unit of the structure.
			/// </summary>
			public Sequence_unitRow[] GetSequence_unitRows() {
				return ((Sequence_unitRow[])(this.GetChildRows(this.Table.ChildRelations["Physical_dir_struct_Sequence_unit"])));
			}
			
			public Interleaved_unitRow[] GetInterleaved_unitRows() {
				return ((Interleaved_unitRow[])(this.GetChildRows(this.Table.ChildRelations["Physical_dir_struct_Interleaved_unit"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_unitRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table, used by every accessor and IsNull test below.
			/// </summary>
			private Sequence_unitDataTable tableSequence_unit;
			
			internal Sequence_unitRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableSequence_unit = ((Sequence_unitDataTable)(this.Table));
			}
			
			/// <summary>
			/// Group_ID is optional in the table, so a missing value throws StrongTypingException;
			/// IsGroup_IDNull avoids that.
			/// </summary>
			public int Group_ID {
				get {
					try {
						return ((int)(this[this.tableSequence_unit.Group_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Group_ID\' in table \'Sequence_unit\' is DBNull.", e);
					}
				}
			}
			
			/// <summary>
			/// Type is a string attribute and reads as null when absent, so IsTypeNull and a null
			/// test give the same answer.
			/// </summary>
			public string Type {
				get {
					if (this.IsNull(this.tableSequence_unit.TypeColumn)) {
						return null;
					}
					return ((string)(this[this.tableSequence_unit.TypeColumn]));
				}
			}
			
			public bool IsGroup_IDNull() {
				return this.IsNull(this.tableSequence_unit.Group_IDColumn);
			}
			
			public bool IsTypeNull() {
				return this.IsNull(this.tableSequence_unit.TypeColumn);
			}
			
			/// <summary>
			/// Returns the unit's file ID rows through the relation named
			/// "Sequence_unit_Sequence_File_ID"; the array is empty for a unit without files.
			/// </summary>
			public Sequence_File_IDRow[] GetSequence_File_IDRows() {
				return ((Sequence_File_IDRow[])(this.GetChildRows(this.Table.ChildRelations["Sequence_unit_Sequence_File_ID"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_File_IDRow : global::System.Data.DataRow {
			
			private Sequence_File_IDDataTable tableSequence_File_ID;
			
			internal Sequence_File_IDRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableSequence_File_ID = ((Sequence_File_IDDataTable)(this.Table));
			}
			
			/// <summary>
			/// Seq_ID comes from the attribute and may be missing, so the cast is guarded and
			/// rethrown as StrongTypingException.
			/// </summary>
			public uint Seq_ID {
				get {
					try {
						return ((uint)(this[this.tableSequence_File_ID.Seq_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Seq_ID\' in table \'Sequence_File_ID\' is DBNull.", e);
					}
				}
			}
			
			/// <summary>
			/// The required file ID from the element text, read without a null test.
			/// </summary>
			public uint Sequence_File_ID_text {
				get {
					return ((uint)(this[this.tableSequence_File_ID.Sequence_File_ID_textColumn]));
				}
			}
			
			public bool IsSeq_IDNull() {
				return this.IsNull(this.tableSequence_File_ID.Seq_IDColumn);
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_unitRow : global::System.Data.DataRow {
			
			private Interleaved_unitDataTable tableInterleaved_unit;
			
			internal Interleaved_unitRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableInterleaved_unit = ((Interleaved_unitDataTable)(this.Table));
			}
			
			/// <summary>
			/// Group_ID and Seamless_Angle_Change are both optional columns: each throws
			/// StrongTypingException when missing, and each has an IsNull test.
			/// </summary>
			public int Group_ID {
				get {
					try {
						return ((int)(this[this.tableInterleaved_unit.Group_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Group_ID\' in table \'Interleaved_unit\' is DBNull.", e);
					}
				}
			}
			
			public bool Seamless_Angle_Change {
				get {
					try {
						return ((bool)(this[this.tableInterleaved_unit.Seamless_Angle_ChangeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Seamless_Angle_Change\' in table \'Interleaved_unit\' is DBNull.", e);
					}
				}
			}
			
			public bool IsGroup_IDNull() {
				return this.IsNull(this.tableInterleaved_unit.Group_IDColumn);
			}
			
			public bool IsSeamless_Angle_ChangeNull() {
				return this.IsNull(this.tableInterleaved_unit.Seamless_Angle_ChangeColumn);
			}
			
			/// <summary>
			/// Returns the unit's file ID rows by the relation name
			/// "Interleaved_unit_Interleaved_File_ID".
			/// </summary>
			public Interleaved_File_IDRow[] GetInterleaved_File_IDRows() {
				return ((Interleaved_File_IDRow[])(this.GetChildRows(this.Table.ChildRelations["Interleaved_unit_Interleaved_File_ID"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_File_IDRow : global::System.Data.DataRow {
			
			private Interleaved_File_IDDataTable tableInterleaved_File_ID;
			
			internal Interleaved_File_IDRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableInterleaved_File_ID = ((Interleaved_File_IDDataTable)(this.Table));
			}
			
			/// <summary>
			/// Seq_ID is an optional attribute, guarded like Sequence_File_IDRow.Seq_ID.
			/// </summary>
			public uint Seq_ID {
				get {
					try {
						return ((uint)(this[this.tableInterleaved_File_ID.Seq_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Seq_ID\' in table \'Interleaved_File_ID\' is DBNull.", e);
					}
				}
			}
			
			/// <summary>
			/// The required file ID, taken from the element text.
			/// </summary>
			public uint Interleaved_File_ID_text {
				get {
					return ((uint)(this[this.tableInterleaved_File_ID.Interleaved_File_ID_textColumn]));
				}
			}
			
			public bool IsSeq_IDNull() {
				return this.IsNull(this.tableInterleaved_File_ID.Seq_IDColumn);
			}
			
			/// <summary>
			/// Walks the same relation upward through ParentRelations, returning the unit row this
			/// file ID belongs to, or null when the row has no parent.
			/// </summary>
			public Interleaved_unitRow Interleaved_unitRow {
				get {
					return ((Interleaved_unitRow)(this.GetParentRow(this.Table.ParentRelations["Interleaved_unit_Interleaved_File_ID"])));
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Seamless_connection_unitRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Only a constructor and the navigation method below; the table gives this row no
			/// values of its own.
			/// </summary>
			internal Seamless_connection_unitRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
			
			/// <summary>
			/// Returns the unit's Previous rows by the relation name
			/// "Seamless_connection_unit_Previous".
			/// </summary>
			public PreviousRow[] GetPreviousRows() {
				return ((PreviousRow[])(this.GetChildRows(this.Table.ChildRelations["Seamless_connection_unit_Previous"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class PreviousRow : global::System.Data.DataRow {
			
			private PreviousDataTable tablePrevious;
			
			internal PreviousRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tablePrevious = ((PreviousDataTable)(this.Table));
			}
			
			/// <summary>
			/// Required file ID, cast without a null test.
			/// </summary>
			public uint File_ID {
				get {
					return ((uint)(this[this.tablePrevious.File_IDColumn]));
				}
			}
			
			/// <summary>
			/// Returns the current file IDs under this previous file. For the example at the
			/// Previous table's key column, the rows hold 5 and 6.
			/// </summary>
			public Current_File_IDRow[] GetCurrent_File_IDRows() {
				return ((Current_File_IDRow[])(this.GetChildRows(this.Table.ChildRelations["Previous_Current_File_ID"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Current_File_IDRow : global::System.Data.DataRow {
			
			private Current_File_IDDataTable tableCurrent_File_ID;
			
			internal Current_File_IDRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableCurrent_File_ID = ((Current_File_IDDataTable)(this.Table));
			}
			
			/// <summary>
			/// The required file ID from the element text.
			/// </summary>
			public uint Current_File_ID_text {
				get {
					return ((uint)(this[this.tableCurrent_File_ID.Current_File_ID_textColumn]));
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_breakRow : global::System.Data.DataRow {
			
			private Layer_breakDataTable tableLayer_break;
			
			internal Layer_breakRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableLayer_break = ((Layer_breakDataTable)(this.Table));
			}
			
			/// <summary>
			/// break_before_File_ID may be missing. The guarded cast turns that case into
			/// StrongTypingException, so callers test Isbreak_before_File_IDNull first.
			/// </summary>
			public uint break_before_File_ID {
				get {
					try {
						return ((uint)(this[this.tableLayer_break.break_before_File_IDColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'break_before_File_ID\' in table \'Layer_break\' is DBNull.", e);
					}
				}
			}
			
			public bool Isbreak_before_File_IDNull() {
				return this.IsNull(this.tableLayer_break.break_before_File_IDColumn);
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class M2TSFileRow : global::System.Data.DataRow {
			
			private M2TSFileDataTable tableM2TSFile;
			
			internal M2TSFileRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableM2TSFile = ((M2TSFileDataTable)(this.Table));
			}
			
			/// <summary>
			/// File_ID, stc_id and Layer_break_PTS are required columns, read with plain casts.
			/// </summary>
			public uint File_ID {
				get {
					return ((uint)(this[this.tableM2TSFile.File_IDColumn]));
				}
			}
			
			public uint stc_id {
				get {
					return ((uint)(this[this.tableM2TSFile.stc_idColumn]));
				}
			}
			
			public uint Layer_break_PTS {
				get {
					return ((uint)(this[this.tableM2TSFile.Layer_break_PTSColumn]));
				}
			}
			
			/// <summary>
			/// The only optional column of a clip: guarded like the other value-type accessors,
			/// with IsPermission_scopeNull beside it.
			/// </summary>
			public uint Permission_scope {
				get {
					try {
						return ((uint)(this[this.tableM2TSFile.Permission_scopeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Permission_scope\' in table \'M2TSFile\' is DBNull.", e);
					}
				}
			}
			
			public bool IsPermission_scopeNull() {
				return this.IsNull(this.tableM2TSFile.Permission_scopeColumn);
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_InfoRow : global::System.Data.DataRow {
			
			private Layer_InfoDataTable tableLayer_Info;
			
			internal Layer_InfoRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableLayer_Info = ((Layer_InfoDataTable)(this.Table));
			}
			
			/// <summary>
			/// Required uint, read with a plain cast.
			/// </summary>
			public uint Layer_max_size {
				get {
					return ((uint)(this[this.tableLayer_Info.Layer_max_sizeColumn]));
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Metadata_mirrorRow : global::System.Data.DataRow {
			
			private Metadata_mirrorDataTable tableMetadata_mirror;
			
			internal Metadata_mirrorRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableMetadata_mirror = ((Metadata_mirrorDataTable)(this.Table));
			}
			
			/// <summary>
			/// Required uint, read with a plain cast.
			/// </summary>
			public uint mirror_before_File_ID {
				get {
					return ((uint)(this[this.tableMetadata_mirror.mirror_before_File_IDColumn]));
				}
			}
		}
		
		// A missing path reads as an empty string: the callers read Length without a null test.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class FS_OutputFilenameRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table used by all eight path accessors.
			/// </summary>
			private FS_OutputFilenameDataTable tableFS_OutputFilename;
			
			internal FS_OutputFilenameRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableFS_OutputFilename = ((FS_OutputFilenameDataTable)(this.Table));
			}
			
			/// <summary>
			/// An empty string stands for a missing path, so a caller's Length test is 0 for it.
			/// </summary>
			public string File_addr_map {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.File_addr_mapColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.File_addr_mapColumn]));
				}
			}
			
			public string PIC_info_mux {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.PIC_info_muxColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.PIC_info_muxColumn]));
				}
			}
			
			public string IMAGE {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.IMAGEColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.IMAGEColumn]));
				}
			}
			
			public string MDC_IMAGE {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.MDC_IMAGEColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.MDC_IMAGEColumn]));
				}
			}
			
			public string IMAGE_0 {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.IMAGE_0Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.IMAGE_0Column]));
				}
			}
			
			public string MDC_IMAGE_0 {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.MDC_IMAGE_0Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.MDC_IMAGE_0Column]));
				}
			}
			
			public string IMAGE_1 {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.IMAGE_1Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.IMAGE_1Column]));
				}
			}
			
			public string MDC_IMAGE_1 {
				get {
					if (this.IsNull(this.tableFS_OutputFilename.MDC_IMAGE_1Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableFS_OutputFilename.MDC_IMAGE_1Column]));
				}
			}
			
			/// <summary>
			/// Returns this row's children in the filename table through the relation name
			/// "FS_OutputFilename_SonyCMF_Filename".
			/// </summary>
			public SonyCMF_FilenameRow[] GetSonyCMF_FilenameRows() {
				return ((SonyCMF_FilenameRow[])(this.GetChildRows(this.Table.ChildRelations["FS_OutputFilename_SonyCMF_Filename"])));
			}
			
			/// <summary>
			/// Returns the BDCMF, FAI and UCD path row or rows under this output filename row.
			/// </summary>
			public BDCMF_FilenameRow[] GetBDCMF_FilenameRows() {
				return ((BDCMF_FilenameRow[])(this.GetChildRows(this.Table.ChildRelations["FS_OutputFilename_BDCMF_Filename"])));
			}
		}
		
		// CP_TBL, CP_TBL_0, CP_TBL_1: the CP table files (CCPInfoSonyCMF.CpTblPath, CpTblPath0, CpTblPath1);
		// UCD, UCD_0, UCD_1: the UCD file of one layer, of layer 0 and of layer 1. Missing paths read as "".
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class SonyCMF_FilenameRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table, set from Table in the constructor.
			/// </summary>
			private SonyCMF_FilenameDataTable tableSonyCMF_Filename;
			
			internal SonyCMF_FilenameRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableSonyCMF_Filename = ((SonyCMF_FilenameDataTable)(this.Table));
			}
			
			public string CP_TBL {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.CP_TBLColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.CP_TBLColumn]));
				}
			}
			
			public string CP_TBL_0 {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.CP_TBL_0Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.CP_TBL_0Column]));
				}
			}
			
			public string CP_TBL_1 {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.CP_TBL_1Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.CP_TBL_1Column]));
				}
			}
			
			public string UCD {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.UCDColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.UCDColumn]));
				}
			}
			
			public string UCD_0 {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.UCD_0Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.UCD_0Column]));
				}
			}
			
			public string UCD_1 {
				get {
					if (this.IsNull(this.tableSonyCMF_Filename.UCD_1Column)) {
						return string.Empty;
					}
					return ((string)(this[this.tableSonyCMF_Filename.UCD_1Column]));
				}
			}
		}
		
		// BDCMF, FAI, UCD: the BD-CMF file, its FAI file and the UCD file. Missing paths read as "".
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class BDCMF_FilenameRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table, set from Table in the constructor.
			/// </summary>
			private BDCMF_FilenameDataTable tableBDCMF_Filename;
			
			internal BDCMF_FilenameRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableBDCMF_Filename = ((BDCMF_FilenameDataTable)(this.Table));
			}
			
			public string BDCMF {
				get {
					if (this.IsNull(this.tableBDCMF_Filename.BDCMFColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableBDCMF_Filename.BDCMFColumn]));
				}
			}
			
			public string FAI {
				get {
					if (this.IsNull(this.tableBDCMF_Filename.FAIColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableBDCMF_Filename.FAIColumn]));
				}
			}
			
			public string UCD {
				get {
					if (this.IsNull(this.tableBDCMF_Filename.UCDColumn)) {
						return string.Empty;
					}
					return ((string)(this[this.tableBDCMF_Filename.UCDColumn]));
				}
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class CP_InfoRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Holds no values, only a constructor and the two navigation methods.
			/// </summary>
			internal CP_InfoRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
			}
			
			/// <summary>
			/// Returns the copy protection info rows of the first child kind under this row; the
			/// array is empty if none were read.
			/// </summary>
			public SonyCMF_CP_InfoRow[] GetSonyCMF_CP_InfoRows() {
				return ((SonyCMF_CP_InfoRow[])(this.GetChildRows(this.Table.ChildRelations["CP_Info_SonyCMF_CP_Info"])));
			}
			
			/// <summary>
			/// Returns the BDCMF_CP_Info rows under this row through the relation name
			/// "CP_Info_BDCMF_CP_Info".
			/// </summary>
			public BDCMF_CP_InfoRow[] GetBDCMF_CP_InfoRows() {
				return ((BDCMF_CP_InfoRow[])(this.GetChildRows(this.Table.ChildRelations["CP_Info_BDCMF_CP_Info"])));
			}
		}
		
		// Version, BCA_Flag, CP_mode, Unique_ID, Region_Code and Layer_Size fill CCPInfoSonyCMF.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class SonyCMF_CP_InfoRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table used by all the accessors below.
			/// </summary>
			private SonyCMF_CP_InfoDataTable tableSonyCMF_CP_Info;
			
			internal SonyCMF_CP_InfoRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableSonyCMF_CP_Info = ((SonyCMF_CP_InfoDataTable)(this.Table));
			}
			
			/// <summary>
			/// Read like the byte and uint values below: a missing flag throws
			/// StrongTypingException, so IsBus_Encryption_EnabledNull should come first.
			/// </summary>
			public bool Bus_Encryption_Enabled {
				get {
					try {
						return ((bool)(this[this.tableSonyCMF_CP_Info.Bus_Encryption_EnabledColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Bus_Encryption_Enabled\' in table \'SonyCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			/// <summary>
			/// Version and Unique_ID are strings and read as null when missing, so they need no
			/// separate IsNull method.
			/// </summary>
			public string Version {
				get {
					if (this.IsNull(this.tableSonyCMF_CP_Info.VersionColumn)) {
						return null;
					}
					return ((string)(this[this.tableSonyCMF_CP_Info.VersionColumn]));
				}
			}
			
			/// <summary>
			/// BCA_Flag, CP_mode, Region_Code and Layer_Size all throw StrongTypingException when
			/// missing; each has its own IsNull test further down.
			/// </summary>
			public byte BCA_Flag {
				get {
					try {
						return ((byte)(this[this.tableSonyCMF_CP_Info.BCA_FlagColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'BCA_Flag\' in table \'SonyCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			public byte CP_mode {
				get {
					try {
						return ((byte)(this[this.tableSonyCMF_CP_Info.CP_modeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'CP_mode\' in table \'SonyCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			public string Unique_ID {
				get {
					if (this.IsNull(this.tableSonyCMF_CP_Info.Unique_IDColumn)) {
						return null;
					}
					return ((string)(this[this.tableSonyCMF_CP_Info.Unique_IDColumn]));
				}
			}
			
			public byte Region_Code {
				get {
					try {
						return ((byte)(this[this.tableSonyCMF_CP_Info.Region_CodeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Region_Code\' in table \'SonyCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			public uint Layer_Size {
				get {
					try {
						return ((uint)(this[this.tableSonyCMF_CP_Info.Layer_SizeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Layer_Size\' in table \'SonyCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			public bool IsBus_Encryption_EnabledNull() {
				return this.IsNull(this.tableSonyCMF_CP_Info.Bus_Encryption_EnabledColumn);
			}
			
			public bool IsBCA_FlagNull() {
				return this.IsNull(this.tableSonyCMF_CP_Info.BCA_FlagColumn);
			}
			
			public bool IsCP_modeNull() {
				return this.IsNull(this.tableSonyCMF_CP_Info.CP_modeColumn);
			}
			
			public bool IsRegion_CodeNull() {
				return this.IsNull(this.tableSonyCMF_CP_Info.Region_CodeColumn);
			}
			
			public bool IsLayer_SizeNull() {
				return this.IsNull(this.tableSonyCMF_CP_Info.Layer_SizeColumn);
			}
			
			/// <summary>
			/// Returns the CPS file rows of this info row through the relation name
			/// "SonyCMF_CP_Info_CPS_File".
			/// </summary>
			public CPS_FileRow[] GetCPS_FileRows() {
				return ((CPS_FileRow[])(this.GetChildRows(this.Table.ChildRelations["SonyCMF_CP_Info_CPS_File"])));
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class CPS_FileRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table used by all the accessors below.
			/// </summary>
			private CPS_FileDataTable tableCPS_File;
			
			internal CPS_FileRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableCPS_File = ((CPS_FileDataTable)(this.Table));
			}
			
			/// <summary>
			/// FileID and CPS_Unit_No are the required columns, read with plain casts.
			/// </summary>
			public uint FileID {
				get {
					return ((uint)(this[this.tableCPS_File.FileIDColumn]));
				}
			}
			
			public ushort CPS_Unit_No {
				get {
					return ((ushort)(this[this.tableCPS_File.CPS_Unit_NoColumn]));
				}
			}
			
			/// <summary>
			/// The three byte numbers and Is_Plain_File are optional. Each accessor throws
			/// StrongTypingException for a missing value and has a matching IsNull test below.
			/// </summary>
			public byte SKB_No {
				get {
					try {
						return ((byte)(this[this.tableCPS_File.SKB_NoColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'SKB_No\' in table \'CPS_File\' is DBNull.", e);
					}
				}
			}
			
			public byte Segment_No {
				get {
					try {
						return ((byte)(this[this.tableCPS_File.Segment_NoColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Segment_No\' in table \'CPS_File\' is DBNull.", e);
					}
				}
			}
			
			public byte Variation_No {
				get {
					try {
						return ((byte)(this[this.tableCPS_File.Variation_NoColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Variation_No\' in table \'CPS_File\' is DBNull.", e);
					}
				}
			}
			
			public bool Is_Plain_File {
				get {
					try {
						return ((bool)(this[this.tableCPS_File.Is_Plain_FileColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Is_Plain_File\' in table \'CPS_File\' is DBNull.", e);
					}
				}
			}
			
			public bool IsSKB_NoNull() {
				return this.IsNull(this.tableCPS_File.SKB_NoColumn);
			}
			
			public bool IsSegment_NoNull() {
				return this.IsNull(this.tableCPS_File.Segment_NoColumn);
			}
			
			public bool IsVariation_NoNull() {
				return this.IsNull(this.tableCPS_File.Variation_NoColumn);
			}
			
			public bool IsIs_Plain_FileNull() {
				return this.IsNull(this.tableCPS_File.Is_Plain_FileColumn);
			}
		}
		
		// CMF_Version and CMF_Type fill CCPInfoBDCMF.CMFVersion and CMFType.
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class BDCMF_CP_InfoRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Cached typed table used by the three accessors below.
			/// </summary>
			private BDCMF_CP_InfoDataTable tableBDCMF_CP_Info;
			
			internal BDCMF_CP_InfoRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableBDCMF_CP_Info = ((BDCMF_CP_InfoDataTable)(this.Table));
			}
			
			/// <summary>
			/// A missing flag throws StrongTypingException; IsBus_Encryption_EnabledNull tests for
			/// it first.
			/// </summary>
			public bool Bus_Encryption_Enabled {
				get {
					try {
						return ((bool)(this[this.tableBDCMF_CP_Info.Bus_Encryption_EnabledColumn]));
					}
					catch (global::System.InvalidCastException e) {
						throw new global::System.Data.StrongTypingException("The value for column \'Bus_Encryption_Enabled\' in table \'BDCMF_CP_Info\' is DBNull.", e);
					}
				}
			}
			
			/// <summary>
			/// CMF_Version and CMF_Type return null when absent.
			/// </summary>
			public string CMF_Version {
				get {
					if (this.IsNull(this.tableBDCMF_CP_Info.CMF_VersionColumn)) {
						return null;
					}
					return ((string)(this[this.tableBDCMF_CP_Info.CMF_VersionColumn]));
				}
			}
			
			public string CMF_Type {
				get {
					if (this.IsNull(this.tableBDCMF_CP_Info.CMF_TypeColumn)) {
						return null;
					}
					return ((string)(this[this.tableBDCMF_CP_Info.CMF_TypeColumn]));
				}
			}
			
			public bool IsBus_Encryption_EnabledNull() {
				return this.IsNull(this.tableBDCMF_CP_Info.Bus_Encryption_EnabledColumn);
			}
		}
		
		/// <summary>
		/// Event argument that pairs an FSDescriptorRow with the DataRowAction done to it. Both are
		/// set once in the constructor and only read afterwards.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class FSDescriptorRowChangeEvent : global::System.EventArgs {
			
			private FSDescriptorRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public FSDescriptorRowChangeEvent(FSDescriptorRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public FSDescriptorRow Row {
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
		/// Same pairing of row and action as the other event argument classes, for
		/// ForBDCMFCreatorRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class ForBDCMFCreatorRowChangeEvent : global::System.EventArgs {
			
			private ForBDCMFCreatorRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public ForBDCMFCreatorRowChangeEvent(ForBDCMFCreatorRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public ForBDCMFCreatorRow Row {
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
		/// Row and action pair for ApplicationInfoRow; neither can change after construction.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class ApplicationInfoRowChangeEvent : global::System.EventArgs {
			
			private ApplicationInfoRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public ApplicationInfoRowChangeEvent(ApplicationInfoRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public ApplicationInfoRow Row {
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
		/// Carries a VolumeRow and its DataRowAction, for example Add or Change.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class VolumeRowChangeEvent : global::System.EventArgs {
			
			private VolumeRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public VolumeRowChangeEvent(VolumeRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public VolumeRow Row {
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
		/// Row and action pair for Logical_dir_structRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Logical_dir_structRowChangeEvent : global::System.EventArgs {
			
			private Logical_dir_structRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Logical_dir_structRowChangeEvent(Logical_dir_structRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Logical_dir_structRow Row {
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
		/// Row and action pair for directoryRow; Row returns the same object passed to the
		/// constructor.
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
		/// Row and action pair for File_entryRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class File_entryRowChangeEvent : global::System.EventArgs {
			
			private File_entryRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public File_entryRowChangeEvent(File_entryRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public File_entryRow Row {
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
		/// Row and action pair for File_attributesRow.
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
		/// Row and action pair for Physical_dir_structRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Physical_dir_structRowChangeEvent : global::System.EventArgs {
			
			private Physical_dir_structRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Physical_dir_structRowChangeEvent(Physical_dir_structRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Physical_dir_structRow Row {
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
		/// Row and action pair for Sequence_unitRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_unitRowChangeEvent : global::System.EventArgs {
			
			private Sequence_unitRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Sequence_unitRowChangeEvent(Sequence_unitRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Sequence_unitRow Row {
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
		/// Row and action pair for Sequence_File_IDRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Sequence_File_IDRowChangeEvent : global::System.EventArgs {
			
			private Sequence_File_IDRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Sequence_File_IDRowChangeEvent(Sequence_File_IDRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Sequence_File_IDRow Row {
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
		/// Row and action pair for Interleaved_unitRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_unitRowChangeEvent : global::System.EventArgs {
			
			private Interleaved_unitRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Interleaved_unitRowChangeEvent(Interleaved_unitRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Interleaved_unitRow Row {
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
		/// Row and action pair for Interleaved_File_IDRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Interleaved_File_IDRowChangeEvent : global::System.EventArgs {
			
			private Interleaved_File_IDRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Interleaved_File_IDRowChangeEvent(Interleaved_File_IDRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Interleaved_File_IDRow Row {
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
		/// Row and action pair for Seamless_connection_unitRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Seamless_connection_unitRowChangeEvent : global::System.EventArgs {
			
			private Seamless_connection_unitRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Seamless_connection_unitRowChangeEvent(Seamless_connection_unitRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Seamless_connection_unitRow Row {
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
		/// Row and action pair for PreviousRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class PreviousRowChangeEvent : global::System.EventArgs {
			
			private PreviousRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public PreviousRowChangeEvent(PreviousRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public PreviousRow Row {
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
		/// Row and action pair for Current_File_IDRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Current_File_IDRowChangeEvent : global::System.EventArgs {
			
			private Current_File_IDRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Current_File_IDRowChangeEvent(Current_File_IDRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Current_File_IDRow Row {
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
		/// Row and action pair for Layer_breakRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_breakRowChangeEvent : global::System.EventArgs {
			
			private Layer_breakRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Layer_breakRowChangeEvent(Layer_breakRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Layer_breakRow Row {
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
		/// Row and action pair for M2TSFileRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class M2TSFileRowChangeEvent : global::System.EventArgs {
			
			private M2TSFileRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public M2TSFileRowChangeEvent(M2TSFileRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public M2TSFileRow Row {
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
		/// Row and action pair for Layer_InfoRow.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Layer_InfoRowChangeEvent : global::System.EventArgs {
			
			private Layer_InfoRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Layer_InfoRowChangeEvent(Layer_InfoRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Layer_InfoRow Row {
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
		/// Row and action pair for Metadata_mirrorRow, the last of these classes; none of them
		/// validates its arguments.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class Metadata_mirrorRowChangeEvent : global::System.EventArgs {
			
			private Metadata_mirrorRow eventRow;
			
			private global::System.Data.DataRowAction eventAction;
			
			public Metadata_mirrorRowChangeEvent(Metadata_mirrorRow row, global::System.Data.DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}
			
			public Metadata_mirrorRow Row {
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
	}
}
#pragma warning restore 1591
