/*
 * Wraps a Java calendar-cell object so managed code can read its date, numeric value, month, today
 * and selectability flags and range state, and read or set its selected flag, all through JNI.
 * Each member looks up its Java method ID once, caches it in a static field, and then calls Java
 * either virtually or nonvirtually, depending on whether the instance is exactly this type or a
 * managed subclass. The static n_ methods go the other way: they take a raw Java `this`, find its
 * managed wrapper and forward to the matching property or method. The nested RangeState type wraps
 * a Java enum in the same way, exposing its four constants plus valueOf and values.
 */
using System;
using Android.Runtime;

namespace MeldeVel.TimesSquare
{
	/// <summary>
	/// The Register attribute ties this managed type to the Java class name used in every JNI
	/// lookup below; DoNotGenerateAcw marks the Java side as already existing rather than something
	/// to emit.
	/// </summary>
	[Register ("com/meldevel/timessquare/MonthCellDescriptor", DoNotGenerateAcw=true)]
	public class MonthCellDescriptor : Java.Lang.Object
	{
		/// <summary>
		/// Starts as zero; FindClass fills it through the ref parameter on first use, and later
		/// calls reuse the stored class reference.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Declared with new so that this class's own Java class is used for its lookups, not the
		/// base class's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/meldevel/timessquare/MonthCellDescriptor", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this drives the dispatch test in every member: when
		/// GetType() equals ThresholdType, a normal virtual call is made. For a managed subclass, a
		/// nonvirtual call against this class runs the Java implementation directly, so the call is
		/// not routed back into a managed override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (MonthCellDescriptor); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether the wrapper takes over ownership
		/// of that handle or leaves it with the caller.
		/// </summary>
		protected MonthCellDescriptor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_getDate;
		static IntPtr id_getDate;
		/// <summary>
		/// Called from Java with a raw this pointer. DoNotTransfer keeps ownership of native__this
		/// with the caller, and the returned Date is handed back as a new local reference.
		/// </summary>
		static IntPtr n_GetDate (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Date);
		}

		public virtual unsafe Java.Util.Date Date {
			[Register ("getDate", "()Ljava/util/Date;", "GetGetDateHandler")]
			get {
				// A zero ID means getDate has not been resolved yet; after the first lookup the
				// cached ID is reused for the virtual call.
				if (id_getDate == IntPtr.Zero)
					id_getDate = JNIEnv.GetMethodID (class_ref, "getDate", "()Ljava/util/Date;");
				// TransferLocalRef lets the returned wrapper take ownership of the local reference
				// that CallObjectMethod produced.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<Java.Util.Date> (JNIEnv.CallObjectMethod  (Handle, id_getDate), JniHandleOwnership.TransferLocalRef);
				else
					return Java.Lang.Object.GetObject<Java.Util.Date> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDate", "()Ljava/util/Date;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isCurrentMonth;
		static IntPtr id_isCurrentMonth;
		/// <summary>
		/// Java-to-managed entry for isCurrentMonth; it returns whatever the managed IsCurrentMonth
		/// yields, so a subclass override is what Java sees.
		/// </summary>
		static bool n_IsCurrentMonth (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCurrentMonth;
		}

		public virtual unsafe bool IsCurrentMonth {
			[Register ("isCurrentMonth", "()Z", "GetIsCurrentMonthHandler")]
			get {
				if (id_isCurrentMonth == IntPtr.Zero)
					id_isCurrentMonth = JNIEnv.GetMethodID (class_ref, "isCurrentMonth", "()Z");
				// Follows the same split as Date: a virtual call for this exact type, a nonvirtual
				// call for subclasses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isCurrentMonth);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCurrentMonth", "()Z"));
			}
		}

		static Delegate cb_isSelectable;
		static IntPtr id_isSelectable;
		/// <summary>
		/// Java-to-managed entry for isSelectable, forwarding to the managed property in the same
		/// way as the other n_ methods.
		/// </summary>
		static bool n_IsSelectable (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSelectable;
		}

		public virtual unsafe bool IsSelectable {
			[Register ("isSelectable", "()Z", "GetIsSelectableHandler")]
			get {
				if (id_isSelectable == IntPtr.Zero)
					id_isSelectable = JNIEnv.GetMethodID (class_ref, "isSelectable", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isSelectable);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSelectable", "()Z"));
			}
		}

		static Delegate cb_isToday;
		static IntPtr id_isToday;
		/// <summary>
		/// Java-to-managed entry for isToday, forwarding to the managed IsToday property.
		/// </summary>
		static bool n_IsToday (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsToday;
		}

		public virtual unsafe bool IsToday {
			[Register ("isToday", "()Z", "GetIsTodayHandler")]
			get {
				if (id_isToday == IntPtr.Zero)
					id_isToday = JNIEnv.GetMethodID (class_ref, "isToday", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isToday);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isToday", "()Z"));
			}
		}

		static Delegate cb_isSelected;
#pragma warning disable 169
		static Delegate cb_setSelected_Z;
#pragma warning restore 169
		static IntPtr id_isSelected;
		static IntPtr id_setSelected_Z;

		/// <summary>
		/// Java reaches the managed getter here, and n_SetSelected_Z covers the setter; both reuse
		/// the wrapper without taking ownership of native__this.
		/// </summary>
		static bool n_IsSelected (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Selected;
		}

		static void n_SetSelected_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Selected = p0;
		}

		/// <summary>
		/// Maps to the Java pair isSelected and setSelected, each with its own cached method ID.
		/// </summary>
		public virtual unsafe bool Selected {
			[Register ("isSelected", "()Z", "GetIsSelectedHandler")]
			get {
				if (id_isSelected == IntPtr.Zero)
					id_isSelected = JNIEnv.GetMethodID (class_ref, "isSelected", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isSelected);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSelected", "()Z"));
			}
			[Register ("setSelected", "(Z)V", "GetSetSelected_ZHandler")]
			set {
				if (id_setSelected_Z == IntPtr.Zero)
					id_setSelected_Z = JNIEnv.GetMethodID (class_ref, "setSelected", "(Z)V");
				// A single stack-allocated JValue carries the boolean argument; it exists only for
				// the duration of this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setSelected_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSelected", "(Z)V"), __args);
			}
		}

		static Delegate cb_getValue;
		static IntPtr id_getValue;
		/// <summary>
		/// Forwards Java's getValue to the managed Value property and returns the raw int
		/// unchanged.
		/// </summary>
		static int n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Value;
		}

		/// <summary>
		/// Returns the int from Java's getValue as is; nothing here checks or limits its range.
		/// </summary>
		public virtual unsafe int Value {
			[Register ("getValue", "()I", "GetGetValueHandler")]
			get {
				if (id_getValue == IntPtr.Zero)
					id_getValue = JNIEnv.GetMethodID (class_ref, "getValue", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getValue);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getValue", "()I"));
			}
		}

		static Delegate cb_getRangeState;
		static IntPtr id_getRangeState;
		static Delegate cb_setRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_;
		static IntPtr id_setRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_;

		/// <summary>
		/// Converts the managed RangeState back into a local JNI handle for the Java caller.
		/// </summary>
		static IntPtr n_GetRangeState (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetRangeState ());
		}

		static void n_SetRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<MonthCellDescriptor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming enum handle without taking ownership, since the Java caller still
			// holds that reference.
			MonthCellDescriptor.RangeState p0 = Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetRangeState (p0);
		}

		[Register ("getRangeState", "()Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;", "GetGetRangeStateHandler")]
		public virtual unsafe MonthCellDescriptor.RangeState GetRangeState ()
		{
			if (id_getRangeState == IntPtr.Zero)
				id_getRangeState = JNIEnv.GetMethodID (class_ref, "getRangeState", "()Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
			// The returned enum constant is wrapped with TransferLocalRef, so the wrapper takes
			// over the local reference.
			if (GetType () == ThresholdType)
				return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (JNIEnv.CallObjectMethod  (Handle, id_getRangeState), JniHandleOwnership.TransferLocalRef);
			else
				return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRangeState", "()Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;")), JniHandleOwnership.TransferLocalRef);
		}

		[Register ("setRangeState", "(Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;)V", "GetSetRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_Handler")]
		public virtual unsafe void SetRangeState (MonthCellDescriptor.RangeState p0)
		{
			if (id_setRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_ == IntPtr.Zero)
				id_setRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_ = JNIEnv.GetMethodID (class_ref, "setRangeState", "(Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;)V");
			JValue* __args = stackalloc JValue [1];
			// The JValue carries the enum wrapper's Java handle as the single argument.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setRangeState_Lcom_meldevel_timessquare_MonthCellDescriptor_RangeState_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRangeState", "(Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;)V"), __args);
		}

		/// <summary>
		/// Wraps the Java enum nested inside the cell class; instances come only from Java, through
		/// the static properties, ValueOf or Values.
		/// </summary>
		[Register ("com/meldevel/timessquare/MonthCellDescriptor$RangeState", DoNotGenerateAcw=true)]
		public sealed class RangeState : Java.Lang.Enum
		{

			/// <summary>
			/// Each constant's field ID is cached once, but each getter call still reads the static
			/// field from Java again and wraps the result.
			/// </summary>
			static IntPtr FIRST_jfieldId;
			[Register ("FIRST")]
			public static MonthCellDescriptor.RangeState First {
				get {
					if (FIRST_jfieldId == IntPtr.Zero)
						FIRST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FIRST", "Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FIRST_jfieldId);
					return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr LAST_jfieldId;
			[Register ("LAST")]
			public static MonthCellDescriptor.RangeState Last {
				get {
					if (LAST_jfieldId == IntPtr.Zero)
						LAST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LAST", "Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, LAST_jfieldId);
					return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr MIDDLE_jfieldId;
			[Register ("MIDDLE")]
			public static MonthCellDescriptor.RangeState Middle {
				get {
					if (MIDDLE_jfieldId == IntPtr.Zero)
						MIDDLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MIDDLE", "Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, MIDDLE_jfieldId);
					return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr NONE_jfieldId;
			[Register ("NONE")]
			public static MonthCellDescriptor.RangeState None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId);
					return Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// The enum keeps its own class handle. Inside RangeState, class_ref refers to this
			/// enum class rather than the outer one, so the field and method lookups here resolve
			/// against the enum.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/meldevel/timessquare/MonthCellDescriptor$RangeState", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override Type ThresholdType {
				get { return typeof (MonthCellDescriptor.RangeState); }
			}

			/// <summary>
			/// Internal, so only the binding layer creates wrappers around Java enum references.
			/// </summary>
			internal RangeState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr id_valueOf_Ljava_lang_String_;
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;", "")]
			public static unsafe MonthCellDescriptor.RangeState ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
				// Converts the managed string to a Java string local reference; the finally block
				// deletes it whether or not the Java call throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Java's Enum.valueOf throws for a name that matches no constant, for example
					// "FIRST" matches First but "First" does not.
					MonthCellDescriptor.RangeState __ret = Java.Lang.Object.GetObject<MonthCellDescriptor.RangeState> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			[Register ("values", "()[Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;", "")]
			public static unsafe MonthCellDescriptor.RangeState[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/meldevel/timessquare/MonthCellDescriptor$RangeState;");
				// GetArray copies the Java array into a managed RangeState[] and takes ownership
				// of the array's local reference through TransferLocalRef.
				return (MonthCellDescriptor.RangeState[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (MonthCellDescriptor.RangeState));
			}

		}
	}
}
