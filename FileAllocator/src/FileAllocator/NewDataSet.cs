/*
 * Holds a typed DataSet in which FSDescriptor is the root table, and named relations such as
 * FSDescriptor_Volume and FSDescriptor_ForBDCMFCreator link it to child tables, down to
 * ForBDCMFCreator and then ApplicationInfo. Each typed table builds its columns in InitClass and
 * keeps references to them, which its typed row class uses for reads and writes instead of looking
 * columns up by name. Parent and child rows are joined by hidden integer id columns: a parent's
 * auto-incremented id is copied into the child's column of the same name when a child row is
 * added. Every table re-raises the standard row change events as typed events that carry the typed
 * row. Warning 1591 (missing XML comment on a public member) is turned off until the end of the
 * file.
 */
#pragma warning disable 1591
namespace FileAllocator {
	/// <summary>
	///Represents a strongly typed in-memory cache of data.
	///</summary>
	public partial class NewDataSet : global::System.Data.DataSet {
		
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class FSDescriptorRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Typed owning table, cast once in the constructor; every accessor reads its column
			/// objects through this field rather than by column name.
			/// </summary>
			private FSDescriptorDataTable tableFSDescriptor;

			/// <summary>
			/// Rows are built by the table's NewRowFromBuilder, so Table is already set when this
			/// runs; the cast succeeds only for rows that belong to an FSDescriptorDataTable.
			/// </summary>
			internal FSDescriptorRow(global::System.Data.DataRowBuilder rb) : 
					base(rb) {
				this.tableFSDescriptor = ((FSDescriptorDataTable)(this.Table));
			}
			
			/// <summary>
			/// No DBNull guard, unlike Common_date_time: InitClass marks the Version column
			/// AllowDBNull false, so Rows.Add refuses a row whose Version was never set.
			/// </summary>
			public string Version {
				get {
					// A detached row from NewFSDescriptorRow whose Version was never set still
					// holds DBNull, and this string cast throws InvalidCastException.
					return ((string)(this[this.tableFSDescriptor.VersionColumn]));
				}
				set {
					// Writing through the DataRow indexer raises the table's row change events, so
					// the typed FSDescriptorRowChanging and FSDescriptorRowChanged handlers below
					// see this assignment.
					this[this.tableFSDescriptor.VersionColumn] = value;
				}
			}
			
			/// <summary>
			/// Check IsCommon_date_timeNull first: the column allows DBNull, and reading DBNull
			/// throws a StrongTypingException.
			/// </summary>
			public System.DateTime Common_date_time {
				// The DateTime unboxing cast is the check itself: a stored DBNull fails the cast
				// rather than returning a default date.
				get {
					try {
						return ((global::System.DateTime)(this[this.tableFSDescriptor.Common_date_timeColumn]));
					}
					catch (global::System.InvalidCastException e) {
						// The InvalidCastException is rethrown as StrongTypingException with the
						// original kept as the inner exception, so callers catch one exception
						// type for a null column.
						throw new global::System.Data.StrongTypingException("The value for column \'Common_date_time\' in table \'FSDescriptor\' is DBNull.", e);
					}
				}
				set {
					// Assigning any DateTime clears a null state earlier set by
					// SetCommon_date_timeNull.
					this[this.tableFSDescriptor.Common_date_timeColumn] = value;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public bool IsCommon_date_timeNull() {
				// Checks by column object, not by name, so it keeps working only while InitVars or
				// InitClass has bound columnCommon_date_time to this table's real column.
				return this.IsNull(this.tableFSDescriptor.Common_date_timeColumn);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void SetCommon_date_timeNull() {
				// Convert.DBNull is DBNull.Value; this column keeps the default AllowDBNull true,
				// so the write is accepted.
				this[this.tableFSDescriptor.Common_date_timeColumn] = global::System.Convert.DBNull;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ForBDCMFCreatorRow[] GetForBDCMFCreatorRows() {
				// The relation is fetched by name on every call. GetChildRows builds its array
				// with the child table's row type (see GetRowType overrides), which is why the
				// cast to a typed array works; a row with no children yields an empty array.
				return ((ForBDCMFCreatorRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_ForBDCMFCreator"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public VolumeRow[] GetVolumeRows() {
				// Same pattern as GetForBDCMFCreatorRows: children are matched on the hidden
				// FSDescriptor_Id value held by both tables through the FSDescriptor_Volume
				// relation.
				return ((VolumeRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Volume"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Logical_dir_structRow[] GetLogical_dir_structRows() {
				// Returns the logical directory structure rows linked through
				// FSDescriptor_Logical_dir_struct; each of these can in turn list its directory
				// rows.
				return ((Logical_dir_structRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Logical_dir_struct"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Physical_dir_structRow[] GetPhysical_dir_structRows() {
				return ((Physical_dir_structRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Physical_dir_struct"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Seamless_connection_unitRow[] GetSeamless_connection_unitRows() {
				// Child rows through the FSDescriptor_Seamless_connection_unit relation, typed by
				// that table's GetRowType.
				return ((Seamless_connection_unitRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Seamless_connection_unit"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Layer_breakRow[] GetLayer_breakRows() {
				return ((Layer_breakRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Layer_break"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Layer_InfoRow[] GetLayer_InfoRows() {
				// Child rows through the FSDescriptor_Layer_Info relation; the array is a
				// snapshot, so rows added later do not appear in it.
				return ((Layer_InfoRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Layer_Info"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public Metadata_mirrorRow[] GetMetadata_mirrorRows() {
				return ((Metadata_mirrorRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_Metadata_mirror"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public FS_OutputFilenameRow[] GetFS_OutputFilenameRows() {
				// Child rows through the FSDescriptor_FS_OutputFilename relation, empty when no
				// output file name rows point at this descriptor.
				return ((FS_OutputFilenameRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_FS_OutputFilename"])));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public CP_InfoRow[] GetCP_InfoRows() {
				// Child rows through the FSDescriptor_CP_Info relation.
				return ((CP_InfoRow[])(this.GetChildRows(this.Table.ChildRelations["FSDescriptor_CP_Info"])));
			}
		}
		
		/// <summary>
		///Represents the strongly named DataRow class.
		///</summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public partial class Logical_dir_structRow : global::System.Data.DataRow {
			
			/// <summary>
			/// Navigates from a logical directory structure row back up to its FSDescriptor.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public FSDescriptorRow FSDescriptorRow {
				get {
					// GetParentRow returns null when this row's key value matches no parent row,
					// so callers must handle an unlinked row.
					return ((FSDescriptorRow)(this.GetParentRow(this.Table.ParentRelations["FSDescriptor_Logical_dir_struct"])));
				}
				set {
					// SetParentRow copies the parent's key value into this row's foreign key
					// column for that relation, which is what GetLogical_dir_structRows on the
					// parent later matches on.
					this.SetParentRow(value, this.Table.ParentRelations["FSDescriptor_Logical_dir_struct"]);
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public directoryRow[] GetdirectoryRows() {
				// Children of this row through Logical_dir_struct_directory, typed as
				// directoryRow[] by the child table's row type.
				return ((directoryRow[])(this.GetChildRows(this.Table.ChildRelations["Logical_dir_struct_directory"])));
			}
		}
		
		/// <summary>
		///Represents the strongly named DataTable class.
		///</summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class FSDescriptorDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
			
			/// <summary>
			/// Column references set by InitClass on a new table or by InitVars after Clone; the
			/// typed row accessors depend on them pointing at columns that are really in this
			/// table.
			/// </summary>
			private global::System.Data.DataColumn columnVersion;
			
			private global::System.Data.DataColumn columnCommon_date_time;
			
			/// <summary>
			/// Hidden auto-increment key that child tables copy into their own FSDescriptor_Id
			/// column to link to this row.
			/// </summary>
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			/// <summary>
			/// Backing delegates for the four typed events; each stays null until a handler
			/// subscribes, which the On... overrides test before invoking.
			/// </summary>
			private FSDescriptorRowChangeEventHandler fsDescriptorRowChangedHandler;
			
			private FSDescriptorRowChangeEventHandler fsDescriptorRowChangingHandler;
			
			private FSDescriptorRowChangeEventHandler fsDescriptorRowDeletedHandler;
			
			private FSDescriptorRowChangeEventHandler fsDescriptorRowDeletingHandler;
			
			/// <summary>
			/// Builds a typed table shell from an untyped one, copying table-level settings but
			/// creating no columns. The table must belong to a DataSet, since its settings are
			/// compared with that DataSet's.
			/// </summary>
			internal FSDescriptorDataTable(global::System.Data.DataTable table) {
				this.TableName = table.TableName;
				// CaseSensitive, Locale and Namespace are copied only when they differ from the
				// DataSet's, so otherwise the new table keeps inheriting them from whatever
				// DataSet it joins.
				if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace)) {
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
				this.DisplayExpression = table.DisplayExpression;
			}
			
			/// <summary>
			/// Default constructor used by CreateInstance and for a fresh table; InitClass adds the
			/// three columns and the key constraint.
			/// </summary>
			internal FSDescriptorDataTable() {
				this.TableName = "FSDescriptor";
				this.InitClass();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			[global::System.ComponentModel.Browsable(false)]
			public int Count {
				get {
					// Counts every entry in Rows, including rows marked Deleted that have not been
					// accepted yet.
					return this.Rows.Count;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn VersionColumn {
				get {
					return this.columnVersion;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn Common_date_timeColumn {
				get {
					return this.columnCommon_date_time;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public FSDescriptorRow this[int index] {
				get {
					// Rows[index] throws IndexOutOfRangeException outside 0 to Count minus 1.
					return ((FSDescriptorRow)(this.Rows[index]));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public FSDescriptorRow AddFSDescriptorRow(string Version, System.DateTime Common_date_time) {
				FSDescriptorRow rowFSDescriptorRow = ((FSDescriptorRow)(this.NewRow()));
				// Values go in column order as InitClass added them: Version, Common_date_time,
				// FSDescriptor_Id. The null for the id lets AutoIncrement supply it, so with the
				// default seed of 0 and step of 1 the first row gets id 0, the next 1, and so on.
				object[] columnValuesArray = new object[] {
						Version,
						Common_date_time,
						null};
				rowFSDescriptorRow.ItemArray = columnValuesArray;
				// Rows.Add enforces the non-null Version and the unique id; a failure throws here
				// and the row is not added.
				this.Rows.Add(rowFSDescriptorRow);
				return rowFSDescriptorRow;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void AddFSDescriptorRow(FSDescriptorRow row) {
				// The row must come from this table's NewFSDescriptorRow and not already be in a
				// table, or Rows.Add throws.
				this.Rows.Add(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public virtual global::System.Collections.IEnumerator GetEnumerator() {
				// Enumerates Rows directly, so items arrive typed only as object and rows marked
				// Deleted are included.
				return this.Rows.GetEnumerator();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public override global::System.Data.DataTable Clone() {
				// base.Clone builds the copy through CreateInstance and then sets up its schema,
				// so the column fields of the copy are re-read by InitVars; without it the typed
				// accessors of the copy could refer to columns not in that copy.
				FSDescriptorDataTable cln = ((FSDescriptorDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataTable CreateInstance() {
				// Returning the typed table here makes Clone and other copies of the schema
				// produce an FSDescriptorDataTable rather than a plain DataTable.
				return new FSDescriptorDataTable();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal void InitVars() {
				// Looks columns up by name; a table whose schema lacks one of these names leaves
				// that field null, and the matching typed accessor then fails.
				this.columnVersion = base.Columns["Version"];
				this.columnCommon_date_time = base.Columns["Common_date_time"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			private void InitClass() {
				// MappingType sets the XML form: Version is written as an attribute,
				// Common_date_time as an element, and the id is Hidden and not written at all.
				this.columnVersion = new global::System.Data.DataColumn("Version", typeof(string), null, global::System.Data.MappingType.Attribute);
				base.Columns.Add(this.columnVersion);
				this.columnCommon_date_time = new global::System.Data.DataColumn("Common_date_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnCommon_date_time);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				// The true argument makes Constraint1 the primary key on FSDescriptor_Id, which is
				// what the child relations point at.
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnFSDescriptor_Id}, true));
				this.columnVersion.AllowDBNull = false;
				this.columnVersion.Namespace = "";
				// AutoIncrement fills the id on add when none is given; with AllowDBNull false and
				// Unique, every added row has a distinct id.
				this.columnFSDescriptor_Id.AutoIncrement = true;
				this.columnFSDescriptor_Id.AllowDBNull = false;
				this.columnFSDescriptor_Id.Unique = true;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public FSDescriptorRow NewFSDescriptorRow() {
				// The returned row is detached and belongs to no collection until
				// AddFSDescriptorRow(row) or Rows.Add is called.
				return ((FSDescriptorRow)(this.NewRow()));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				// NewRow calls this hook, so every row this table creates is an FSDescriptorRow
				// and the casts in this class succeed.
				return new FSDescriptorRow(builder);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Type GetRowType() {
				// Used when typed row arrays are built, for example by GetChildRows on a parent,
				// so they can be cast to FSDescriptorRow[].
				return typeof(FSDescriptorRow);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				// The base call runs first, so plain RowChanged subscribers are notified before
				// the typed handler; the typed event carries the same row and DataRowAction.
				base.OnRowChanged(e);
				if ((this.fsDescriptorRowChangedHandler != null)) {
					this.fsDescriptorRowChangedHandler(this, new FSDescriptorRowChangeEvent(((FSDescriptorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.fsDescriptorRowChangingHandler != null)) {
					// Runs before the change is committed, so an exception thrown by a handler
					// here cancels the change.
					this.fsDescriptorRowChangingHandler(this, new FSDescriptorRowChangeEvent(((FSDescriptorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if ((this.fsDescriptorRowDeletedHandler != null)) {
					// Raised after the row is marked Deleted; reading its current column values at
					// this point throws, though the row object itself is still usable for identity
					// checks.
					this.fsDescriptorRowDeletedHandler(this, new FSDescriptorRowChangeEvent(((FSDescriptorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleting(e);
				if ((this.fsDescriptorRowDeletingHandler != null)) {
					// Raised before the deletion is applied, so a handler can still read the row's
					// values.
					this.fsDescriptorRowDeletingHandler(this, new FSDescriptorRowChangeEvent(((FSDescriptorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void RemoveFSDescriptorRow(FSDescriptorRow row) {
				// Rows.Remove deletes the row and accepts the change at once, so it leaves Rows
				// entirely instead of staying as a Deleted row to be tracked.
				this.Rows.Remove(row);
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event FSDescriptorRowChangeEventHandler FSDescriptorRowChanged {
				// Synchronized accessors lock on the table instance, so concurrent subscribe and
				// unsubscribe calls do not lose a handler.
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					// Delegate.Combine returns a new multicast delegate; the handler list is
					// replaced, not modified in place.
					this.fsDescriptorRowChangedHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Combine(this.fsDescriptorRowChangedHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					// Delegate.Remove returns null once the last handler is removed, which returns
					// the event to its no-subscriber state checked in OnRowChanged.
					this.fsDescriptorRowChangedHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Remove(this.fsDescriptorRowChangedHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event FSDescriptorRowChangeEventHandler FSDescriptorRowChanging {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.fsDescriptorRowChangingHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Combine(this.fsDescriptorRowChangingHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.fsDescriptorRowChangingHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Remove(this.fsDescriptorRowChangingHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event FSDescriptorRowChangeEventHandler FSDescriptorRowDeleted {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.fsDescriptorRowDeletedHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Combine(this.fsDescriptorRowDeletedHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.fsDescriptorRowDeletedHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Remove(this.fsDescriptorRowDeletedHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event FSDescriptorRowChangeEventHandler FSDescriptorRowDeleting {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.fsDescriptorRowDeletingHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Combine(this.fsDescriptorRowDeletingHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.fsDescriptorRowDeletingHandler = ((FSDescriptorRowChangeEventHandler)(global::System.Delegate.Remove(this.fsDescriptorRowDeletingHandler, value)));
				}
			}
		}
				
		/// <summary>
		///Represents the strongly named DataTable class.
		///</summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public class ForBDCMFCreatorDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
			
			/// <summary>
			/// Own auto-increment key, which ApplicationInfo rows copy to link to this row.
			/// </summary>
			private global::System.Data.DataColumn columnForBDCMFCreator_Id;
			
			/// <summary>
			/// Foreign key holding the id of the parent FSDescriptor row; it has no constraint of
			/// its own here.
			/// </summary>
			private global::System.Data.DataColumn columnFSDescriptor_Id;
			
			/// <summary>
			/// Backing delegates for the typed events, tested for null before each raise.
			/// </summary>
			private ForBDCMFCreatorRowChangeEventHandler forBDCMFCreatorRowChangedHandler;
			
			private ForBDCMFCreatorRowChangeEventHandler forBDCMFCreatorRowChangingHandler;
			
			private ForBDCMFCreatorRowChangeEventHandler forBDCMFCreatorRowDeletedHandler;
			
			private ForBDCMFCreatorRowChangeEventHandler forBDCMFCreatorRowDeletingHandler;
			
			/// <summary>
			/// Same shell-copy constructor as FSDescriptorDataTable: only the table-level settings
			/// that differ from the DataSet are copied, and no columns are created.
			/// </summary>
			internal ForBDCMFCreatorDataTable(global::System.Data.DataTable table) {
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace)) {
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
				this.DisplayExpression = table.DisplayExpression;
			}
			
			/// <summary>
			/// Fresh table with its two hidden id columns built by InitClass.
			/// </summary>
			internal ForBDCMFCreatorDataTable() {
				this.TableName = "ForBDCMFCreator";
				this.InitClass();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			[global::System.ComponentModel.Browsable(false)]
			public int Count {
				get {
					// Includes rows marked Deleted until their changes are accepted.
					return this.Rows.Count;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn ForBDCMFCreator_IdColumn {
				get {
					return this.columnForBDCMFCreator_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn FSDescriptor_IdColumn {
				get {
					return this.columnFSDescriptor_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ForBDCMFCreatorRow this[int index] {
				get {
					return ((ForBDCMFCreatorRow)(this.Rows[index]));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ForBDCMFCreatorRow AddForBDCMFCreatorRow(FSDescriptorRow parentFSDescriptorRowByFSDescriptor_ForBDCMFCreator) {
				ForBDCMFCreatorRow rowForBDCMFCreatorRow = ((ForBDCMFCreatorRow)(this.NewRow()));
				// Index 2 of an FSDescriptor row is FSDescriptor_Id, its third column. For
				// example, a parent with id 5 gives this row FSDescriptor_Id 5, while the null in
				// the first slot lets ForBDCMFCreator_Id be auto-assigned.
				object[] columnValuesArray = new object[] {
						null,
						parentFSDescriptorRowByFSDescriptor_ForBDCMFCreator[2]};
				rowForBDCMFCreatorRow.ItemArray = columnValuesArray;
				// Adding the row can throw if the unique id constraint is broken, for example when
				// ids were assigned by hand.
				this.Rows.Add(rowForBDCMFCreatorRow);
				return rowForBDCMFCreatorRow;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void AddForBDCMFCreatorRow(ForBDCMFCreatorRow row) {
				// The row must come from NewForBDCMFCreatorRow on this table and not already be
				// added elsewhere.
				this.Rows.Add(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public virtual global::System.Collections.IEnumerator GetEnumerator() {
				// Untyped enumeration over Rows; callers cast each item to ForBDCMFCreatorRow.
				return this.Rows.GetEnumerator();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public override global::System.Data.DataTable Clone() {
				// InitVars re-reads both id columns by name so the copy's accessors refer to its
				// own columns.
				ForBDCMFCreatorDataTable cln = ((ForBDCMFCreatorDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataTable CreateInstance() {
				// Lets the schema copy machinery create a typed ForBDCMFCreatorDataTable.
				return new ForBDCMFCreatorDataTable();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal void InitVars() {
				// Name lookups return null if the schema lacks a column, leaving that field null.
				this.columnForBDCMFCreator_Id = base.Columns["ForBDCMFCreator_Id"];
				this.columnFSDescriptor_Id = base.Columns["FSDescriptor_Id"];
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			private void InitClass() {
				// Both columns are Hidden, so neither id is written to XML; the link to the parent
				// depends only on in-memory values.
				this.columnForBDCMFCreator_Id = new global::System.Data.DataColumn("ForBDCMFCreator_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnForBDCMFCreator_Id);
				this.columnFSDescriptor_Id = new global::System.Data.DataColumn("FSDescriptor_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnFSDescriptor_Id);
				// Constraint1 is the primary key on ForBDCMFCreator_Id; the table holds no data
				// columns besides the two ids.
				this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnForBDCMFCreator_Id}, true));
				// With default seed 0 and step 1, rows added with a null id get 0, 1, 2 in order.
				this.columnForBDCMFCreator_Id.AutoIncrement = true;
				this.columnForBDCMFCreator_Id.AllowDBNull = false;
				this.columnForBDCMFCreator_Id.Unique = true;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ForBDCMFCreatorRow NewForBDCMFCreatorRow() {
				// Detached until added with AddForBDCMFCreatorRow or Rows.Add.
				return ((ForBDCMFCreatorRow)(this.NewRow()));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				// Makes NewRow return ForBDCMFCreatorRow instances.
				return new ForBDCMFCreatorRow(builder);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Type GetRowType() {
				// Lets FSDescriptorRow.GetForBDCMFCreatorRows cast its child array to
				// ForBDCMFCreatorRow[].
				return typeof(ForBDCMFCreatorRow);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				// Base handlers first, then the typed event with the same row and action.
				base.OnRowChanged(e);
				if ((this.forBDCMFCreatorRowChangedHandler != null)) {
					this.forBDCMFCreatorRowChangedHandler(this, new ForBDCMFCreatorRowChangeEvent(((ForBDCMFCreatorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.forBDCMFCreatorRowChangingHandler != null)) {
					// A handler that throws here stops the pending change.
					this.forBDCMFCreatorRowChangingHandler(this, new ForBDCMFCreatorRowChangeEvent(((ForBDCMFCreatorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if ((this.forBDCMFCreatorRowDeletedHandler != null)) {
					// The row is already marked Deleted when this runs.
					this.forBDCMFCreatorRowDeletedHandler(this, new ForBDCMFCreatorRowChangeEvent(((ForBDCMFCreatorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleting(e);
				if ((this.forBDCMFCreatorRowDeletingHandler != null)) {
					// Raised before deletion, while the row's values are still readable.
					this.forBDCMFCreatorRowDeletingHandler(this, new ForBDCMFCreatorRowChangeEvent(((ForBDCMFCreatorRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void RemoveForBDCMFCreatorRow(ForBDCMFCreatorRow row) {
				// Removes the row at once with its change accepted, unlike DataRow.Delete which
				// leaves it pending.
				this.Rows.Remove(row);
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event ForBDCMFCreatorRowChangeEventHandler ForBDCMFCreatorRowChanged {
				// Locks on the table instance while replacing the handler chain.
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.forBDCMFCreatorRowChangedHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Combine(this.forBDCMFCreatorRowChangedHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					// Leaves the field null after the last handler is removed.
					this.forBDCMFCreatorRowChangedHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Remove(this.forBDCMFCreatorRowChangedHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event ForBDCMFCreatorRowChangeEventHandler ForBDCMFCreatorRowChanging {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.forBDCMFCreatorRowChangingHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Combine(this.forBDCMFCreatorRowChangingHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.forBDCMFCreatorRowChangingHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Remove(this.forBDCMFCreatorRowChangingHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event ForBDCMFCreatorRowChangeEventHandler ForBDCMFCreatorRowDeleted {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.forBDCMFCreatorRowDeletedHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Combine(this.forBDCMFCreatorRowDeletedHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.forBDCMFCreatorRowDeletedHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Remove(this.forBDCMFCreatorRowDeletedHandler, value)));
				}
			}
			
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public event ForBDCMFCreatorRowChangeEventHandler ForBDCMFCreatorRowDeleting {
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add {
					this.forBDCMFCreatorRowDeletingHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Combine(this.forBDCMFCreatorRowDeletingHandler, value)));
				}
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove {
					this.forBDCMFCreatorRowDeletingHandler = ((ForBDCMFCreatorRowChangeEventHandler)(global::System.Delegate.Remove(this.forBDCMFCreatorRowDeletingHandler, value)));
				}
			}
		}
		
		/// <summary>
		///Represents the strongly named DataTable class.
		///</summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public partial class ApplicationInfoDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
			
			/// <summary>
			/// Column fields bound by InitClass or by InitVars after Clone, read by the typed row
			/// accessors.
			/// </summary>
			private global::System.Data.DataColumn columnSoftware;
			
			private global::System.Data.DataColumn columnVersion;
			
			private global::System.Data.DataColumn columnNote;
			
			/// <summary>
			/// Foreign key copied from the parent ForBDCMFCreator row's id; this table has no id or
			/// constraint of its own.
			/// </summary>
			private global::System.Data.DataColumn columnForBDCMFCreator_Id;
			
			/// <summary>
			/// Backing delegates for the typed change events, null until a handler subscribes.
			/// </summary>
			private ApplicationInfoRowChangeEventHandler applicationInfoRowChangedHandler;
			
			private ApplicationInfoRowChangeEventHandler applicationInfoRowChangingHandler;
			
			private ApplicationInfoRowChangeEventHandler applicationInfoRowDeletedHandler;
			
			private ApplicationInfoRowChangeEventHandler applicationInfoRowDeletingHandler;
			
			/// <summary>
			/// Copies only the table-level settings that differ from the owning DataSet; the table
			/// passed in must belong to a DataSet.
			/// </summary>
			internal ApplicationInfoDataTable(global::System.Data.DataTable table) {
				this.TableName = table.TableName;
				if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace)) {
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
				this.DisplayExpression = table.DisplayExpression;
			}
			
			/// <summary>
			/// Fresh table with the Software, Version, Note and ForBDCMFCreator_Id columns built by
			/// InitClass.
			/// </summary>
			internal ApplicationInfoDataTable() {
				this.TableName = "ApplicationInfo";
				this.InitClass();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			[global::System.ComponentModel.Browsable(false)]
			public int Count {
				get {
					// Counts every entry in Rows, including rows marked Deleted but not yet
					// accepted.
					return this.Rows.Count;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn SoftwareColumn {
				get {
					return this.columnSoftware;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn VersionColumn {
				get {
					return this.columnVersion;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn NoteColumn {
				get {
					return this.columnNote;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal global::System.Data.DataColumn ForBDCMFCreator_IdColumn {
				get {
					return this.columnForBDCMFCreator_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ApplicationInfoRow this[int index] {
				get {
					// Throws IndexOutOfRangeException outside 0 to Count minus 1.
					return ((ApplicationInfoRow)(this.Rows[index]));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ApplicationInfoRow AddApplicationInfoRow(string Software, string Version, string Note, ForBDCMFCreatorRow parentForBDCMFCreatorRowByForBDCMFCreator_ApplicationInfo) {
				ApplicationInfoRow rowApplicationInfoRow = ((ApplicationInfoRow)(this.NewRow()));
				// Index 0 of a ForBDCMFCreator row is ForBDCMFCreator_Id. For example, a parent
				// with id 3 gives this row ForBDCMFCreator_Id 3, linking it as that parent's
				// child.
				object[] columnValuesArray = new object[] {
						Software,
						Version,
						Note,
						parentForBDCMFCreatorRowByForBDCMFCreator_ApplicationInfo[0]};
				rowApplicationInfoRow.ItemArray = columnValuesArray;
				// Fails if any string is longer than its MaxLength set in InitClass.
				this.Rows.Add(rowApplicationInfoRow);
				return rowApplicationInfoRow;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public void AddApplicationInfoRow(ApplicationInfoRow row) {
				// The row must be created by NewApplicationInfoRow on this table.
				this.Rows.Add(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public virtual global::System.Collections.IEnumerator GetEnumerator() {
				// Untyped enumeration; items must be cast to ApplicationInfoRow.
				return this.Rows.GetEnumerator();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public override global::System.Data.DataTable Clone() {
				// InitVars rebinds all four columns of the copy by name.
				ApplicationInfoDataTable cln = ((ApplicationInfoDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataTable CreateInstance() {
				// Lets the schema copy machinery create a typed ApplicationInfoDataTable.
				return new ApplicationInfoDataTable();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			internal void InitVars() {
				// A name missing from the schema leaves the field null and breaks the matching
				// accessor.
				this.columnSoftware = base.Columns["Software"];
				this.columnVersion = base.Columns["Version"];
				this.columnNote = base.Columns["Note"];
				this.columnForBDCMFCreator_Id = base.Columns["ForBDCMFCreator_Id"];
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			private void InitClass() {
				// The three text columns are written as XML elements; the foreign key is Hidden
				// and not written to XML.
				this.columnSoftware = new global::System.Data.DataColumn("Software", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnSoftware);
				this.columnVersion = new global::System.Data.DataColumn("Version", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnVersion);
				this.columnNote = new global::System.Data.DataColumn("Note", typeof(string), null, global::System.Data.MappingType.Element);
				base.Columns.Add(this.columnNote);
				this.columnForBDCMFCreator_Id = new global::System.Data.DataColumn("ForBDCMFCreator_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
				base.Columns.Add(this.columnForBDCMFCreator_Id);
				// MaxLength makes a longer string fail with an ArgumentException on assignment:
				// Software and Version allow 256 characters, Note 4096.
				this.columnSoftware.MaxLength = 256;
				this.columnVersion.MaxLength = 256;
				this.columnNote.MaxLength = 4096;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			public ApplicationInfoRow NewApplicationInfoRow() {
				// Detached until added with AddApplicationInfoRow or Rows.Add.
				return ((ApplicationInfoRow)(this.NewRow()));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				// Makes NewRow produce ApplicationInfoRow instances.
				return new ApplicationInfoRow(builder);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override global::System.Type GetRowType() {
				// Lets typed child arrays of ApplicationInfo rows be cast to ApplicationInfoRow[].
				return typeof(ApplicationInfoRow);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				// Base handlers run before the typed ApplicationInfoRowChanged subscribers.
				base.OnRowChanged(e);
				if ((this.applicationInfoRowChangedHandler != null)) {
					this.applicationInfoRowChangedHandler(this, new ApplicationInfoRowChangeEvent(((ApplicationInfoRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.applicationInfoRowChangingHandler != null)) {
					// Runs before the change is committed; a handler that throws cancels it.
					this.applicationInfoRowChangingHandler(this, new ApplicationInfoRowChangeEvent(((ApplicationInfoRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				// The row is already marked Deleted here, so its current values can no longer be
				// read.
				base.OnRowDeleted(e);
				if ((this.applicationInfoRowDeletedHandler != null)) {
					this.applicationInfoRowDeletedHandler(this, new ApplicationInfoRowChangeEvent(((ApplicationInfoRow)(e.Row)), e.Action));
				}
			}
		}
	}
}

#pragma warning restore 1591
