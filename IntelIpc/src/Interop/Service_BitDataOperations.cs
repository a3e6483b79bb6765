/*
 * Wraps a native table of bit-data routines so managed code can call them. The constructor copies
 * the table that the given pointer addresses into an IPCAPI_Service_BitDataOperations value. It
 * then turns each function pointer in that table into a typed delegate, stored in a public field
 * with the matching name. Callers invoke those fields like methods, passing IPC_BitData structs by
 * reference along with bit offsets, sizes and counts. Every delegate returns an IPC_Error_Codes
 * value, and results come back through out parameters or through the data passed in. The table is
 * read only once, and the delegates are the only state kept.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Ipc.Interop
{
	/// <summary>
	/// Holds one delegate field per native entry point, each paired with a nested delegate type.
	/// The runtime builds each native call from that type's signature and marshalling attributes,
	/// so they must match the native function exactly.
	/// </summary>
	internal class Service_BitDataOperations
	{
		/// <summary>
		/// service must point at a native structure laid out as IPCAPI_Service_BitDataOperations,
		/// and it is read only during this constructor. The function pointers inside must stay
		/// callable for as long as any delegate built here is used.
		/// </summary>
		public Service_BitDataOperations(IntPtr service)
		{
			// PtrToStructure copies the structure into a managed value, so entries changed in
			// native memory after this line are never seen by this instance.
			IPCAPI_Service_BitDataOperations serviceStruct = (IPCAPI_Service_BitDataOperations)Marshal.PtrToStructure(service, typeof(IPCAPI_Service_BitDataOperations));
			// GetDelegateForFunctionPointer throws ArgumentNullException when an entry is
			// IntPtr.Zero, so a single empty slot makes construction fail instead of leaving a
			// field null. No delegate type here carries UnmanagedFunctionPointer, so the
			// platform's default calling convention is assumed for every native function.
			ToString = (ToStringDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ToStringFunctionPointer, typeof(ToStringDelegate));
			ToStringDecimal = (ToStringDecimalDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ToStringDecimalFunctionPointer, typeof(ToStringDecimalDelegate));
			ToStringHexadecimal = (ToStringHexadecimalDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ToStringHexadecimalFunctionPointer, typeof(ToStringHexadecimalDelegate));
			ToStringBinary = (ToStringBinaryDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ToStringBinaryFunctionPointer, typeof(ToStringBinaryDelegate));
			SetBitOn = (SetBitOnDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SetBitOnFunctionPointer, typeof(SetBitOnDelegate));
			SetBitOff = (SetBitOffDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SetBitOffFunctionPointer, typeof(SetBitOffDelegate));
			InvertBit = (InvertBitDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.InvertBitFunctionPointer, typeof(InvertBitDelegate));
			IsBitOn = (IsBitOnDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.IsBitOnFunctionPointer, typeof(IsBitOnDelegate));
			IsBitOff = (IsBitOffDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.IsBitOffFunctionPointer, typeof(IsBitOffDelegate));
			And = (AndDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.AndFunctionPointer, typeof(AndDelegate));
			Or = (OrDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.OrFunctionPointer, typeof(OrDelegate));
			Xor = (XorDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.XorFunctionPointer, typeof(XorDelegate));
			Invert = (InvertDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.InvertFunctionPointer, typeof(InvertDelegate));
			Reverse = (ReverseDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ReverseFunctionPointer, typeof(ReverseDelegate));
			ReverseBitRange = (ReverseBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ReverseBitRangeFunctionPointer, typeof(ReverseBitRangeDelegate));
			BitwiseOp = (BitwiseOpDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.BitwiseOpFunctionPointer, typeof(BitwiseOpDelegate));
			ShiftLeft = (ShiftLeftDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ShiftLeftFunctionPointer, typeof(ShiftLeftDelegate));
			ShiftLeftBitRange = (ShiftLeftBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ShiftLeftBitRangeFunctionPointer, typeof(ShiftLeftBitRangeDelegate));
			ShiftRight = (ShiftRightDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ShiftRightFunctionPointer, typeof(ShiftRightDelegate));
			ShiftRightBitRange = (ShiftRightBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ShiftRightBitRangeFunctionPointer, typeof(ShiftRightBitRangeDelegate));
			RotateLeft = (RotateLeftDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RotateLeftFunctionPointer, typeof(RotateLeftDelegate));
			RotateLeftBitRange = (RotateLeftBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RotateLeftBitRangeFunctionPointer, typeof(RotateLeftBitRangeDelegate));
			RotateRight = (RotateRightDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RotateRightFunctionPointer, typeof(RotateRightDelegate));
			RotateRightBitRange = (RotateRightBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RotateRightBitRangeFunctionPointer, typeof(RotateRightBitRangeDelegate));
			IsValue = (IsValueDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.IsValueFunctionPointer, typeof(IsValueDelegate));
			Compare = (CompareDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.CompareFunctionPointer, typeof(CompareDelegate));
			CompareBitRange = (CompareBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.CompareBitRangeFunctionPointer, typeof(CompareBitRangeDelegate));
			FindFirst = (FindFirstDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.FindFirstFunctionPointer, typeof(FindFirstDelegate));
			FindFirstBitRange = (FindFirstBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.FindFirstBitRangeFunctionPointer, typeof(FindFirstBitRangeDelegate));
			FindLast = (FindLastDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.FindLastFunctionPointer, typeof(FindLastDelegate));
			FindLastBitRange = (FindLastBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.FindLastBitRangeFunctionPointer, typeof(FindLastBitRangeDelegate));
			Add = (AddDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.AddFunctionPointer, typeof(AddDelegate));
			AddBitRange = (AddBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.AddBitRangeFunctionPointer, typeof(AddBitRangeDelegate));
			Subtract = (SubtractDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SubtractFunctionPointer, typeof(SubtractDelegate));
			SubtractBitRange = (SubtractBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SubtractBitRangeFunctionPointer, typeof(SubtractBitRangeDelegate));
			Multiply = (MultiplyDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.MultiplyFunctionPointer, typeof(MultiplyDelegate));
			MultiplyBitRange = (MultiplyBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.MultiplyBitRangeFunctionPointer, typeof(MultiplyBitRangeDelegate));
			Divide = (DivideDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.DivideFunctionPointer, typeof(DivideDelegate));
			DivideBitRange = (DivideBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.DivideBitRangeFunctionPointer, typeof(DivideBitRangeDelegate));
			Modulo = (ModuloDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ModuloFunctionPointer, typeof(ModuloDelegate));
			Parity = (ParityDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ParityFunctionPointer, typeof(ParityDelegate));
			ParityBitRange = (ParityBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.ParityBitRangeFunctionPointer, typeof(ParityBitRangeDelegate));
			PopCount = (PopCountDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.PopCountFunctionPointer, typeof(PopCountDelegate));
			PopCountBitRange = (PopCountBitRangeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.PopCountBitRangeFunctionPointer, typeof(PopCountBitRangeDelegate));
			Randomize = (RandomizeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RandomizeFunctionPointer, typeof(RandomizeDelegate));
			RandomizeBits = (RandomizeBitsDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.RandomizeBitsFunctionPointer, typeof(RandomizeBitsDelegate));
			SetRandomSeed = (SetRandomSeedDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SetRandomSeedFunctionPointer, typeof(SetRandomSeedDelegate));
			GrowSize = (GrowSizeDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.GrowSizeFunctionPointer, typeof(GrowSizeDelegate));
			// Each assignment reads only its own entry from the copied structure, so their order
			// has no effect on the result.
			SetBitRangeToPattern = (SetBitRangeToPatternDelegate)Marshal.GetDelegateForFunctionPointer(serviceStruct.SetBitRangeToPatternFunctionPointer, typeof(SetBitRangeToPatternDelegate));
		}

		/// <summary>
		/// This field has the same name as the inherited Object.ToString and hides it for lookups
		/// through this class. Code typed as this class that needs the inherited method has to cast
		/// to object first.
		/// </summary>
		public ToStringDelegate ToString;
		/// <summary>
		/// All four ToString variants share this shape. The builder is marshalled as a native
		/// character buffer sized from its capacity, so maxBufferSize should not exceed that
		/// capacity. actualStringSize receives the length the native side reports.
		/// </summary>
		public delegate IPC_Error_Codes ToStringDelegate([In] ref IPC_BitData bitData, [In, Out] StringBuilder buffer, [In] uint maxBufferSize, out uint actualStringSize);

		public ToStringDecimalDelegate ToStringDecimal;
		public delegate IPC_Error_Codes ToStringDecimalDelegate([In] ref IPC_BitData bitData, [In, Out] StringBuilder buffer, [In] uint maxBufferSize, out uint actualStringSize);

		public ToStringHexadecimalDelegate ToStringHexadecimal;
		public delegate IPC_Error_Codes ToStringHexadecimalDelegate([In] ref IPC_BitData bitData, [In, Out] StringBuilder buffer, [In] uint maxBufferSize, out uint actualStringSize);

		public ToStringBinaryDelegate ToStringBinary;
		public delegate IPC_Error_Codes ToStringBinaryDelegate([In] ref IPC_BitData bitData, [In, Out] StringBuilder buffer, [In] uint maxBufferSize, out uint actualStringSize);

		public SetBitOnDelegate SetBitOn;
		/// <summary>
		/// The single-bit setters take the struct as [In] ref only. If IPC_BitData is not
		/// blittable, the marshaller copies it in but not back, so any change shows only through
		/// memory the struct refers to. Compare ShiftLeft and GrowSize, which are [In, Out].
		/// </summary>
		public delegate IPC_Error_Codes SetBitOnDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset);

		public SetBitOffDelegate SetBitOff;
		public delegate IPC_Error_Codes SetBitOffDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset);

		public InvertBitDelegate InvertBit;
		public delegate IPC_Error_Codes InvertBitDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset);

		public IsBitOnDelegate IsBitOn;
		/// <summary>
		/// The answer arrives in result as an IPC_BOOL, separate from the returned error code. Read
		/// result only after checking that code, since the shown code defines no value for result
		/// on failure.
		/// </summary>
		public delegate IPC_Error_Codes IsBitOnDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, out IPC_BOOL result);

		public IsBitOffDelegate IsBitOff;
		public delegate IPC_Error_Codes IsBitOffDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, out IPC_BOOL result);

		public AndDelegate And;
		/// <summary>
		/// And, Or and Xor write their outcome into a separate out struct rather than into either
		/// input. Because result is out, the caller's variable is replaced rather than combined
		/// with its previous contents.
		/// </summary>
		public delegate IPC_Error_Codes AndDelegate([In] ref IPC_BitData left, [In] ref IPC_BitData right, out IPC_BitData result);

		public OrDelegate Or;
		public delegate IPC_Error_Codes OrDelegate([In] ref IPC_BitData left, [In] ref IPC_BitData right, out IPC_BitData result);

		public XorDelegate Xor;
		public delegate IPC_Error_Codes XorDelegate([In] ref IPC_BitData left, [In] ref IPC_BitData right, out IPC_BitData result);

		public InvertDelegate Invert;
		/// <summary>
		/// Invert takes a range given by bitOffset and bitSize plus a uint value. Like the
		/// single-bit setters, it passes the struct as [In] ref and has no out result.
		/// </summary>
		public delegate IPC_Error_Codes InvertDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] uint value);

		public ReverseDelegate Reverse;
		/// <summary>
		/// Reverse writes a new struct into result, while ReverseBitRange works on a range of the
		/// struct it is given. The two therefore need different calling patterns.
		/// </summary>
		public delegate IPC_Error_Codes ReverseDelegate([In] ref IPC_BitData bitData, out IPC_BitData result);

		public ReverseBitRangeDelegate ReverseBitRange;
		/// <summary>
		/// A range is bitSize bits starting at bitOffset; for example, bitOffset 4 and bitSize 8
		/// names bits 4 through 11.
		/// </summary>
		public delegate IPC_Error_Codes ReverseBitRangeDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize);

		public BitwiseOpDelegate BitwiseOp;
		/// <summary>
		/// BitwiseOp reads one range from left and one from right, combines them with the chosen
		/// IPC_BitwiseOperation, and targets a range in dest. For example, combining left bits
		/// 8..15 with right bits 0..7 into dest bits 0..7 passes destBitOffset 0, destBitSize 8,
		/// leftBitOffset 8, leftBitSize 8, rightBitOffset 0 and rightBitSize 8. dest is [In, Out],
		/// so the struct is marshalled in both directions.
		/// </summary>
		public delegate IPC_Error_Codes BitwiseOpDelegate([In, Out] ref IPC_BitData dest, [In] uint destBitOffset, [In] uint destBitSize, [In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize, [In] IPC_BitwiseOperation operation);

		public ShiftLeftDelegate ShiftLeft;
		/// <summary>
		/// numBits is signed here and in the other shift and rotate delegates, unlike the unsigned
		/// offsets and sizes. No managed check limits it, so a negative or oversized count reaches
		/// the native side unchanged.
		/// </summary>
		public delegate IPC_Error_Codes ShiftLeftDelegate([In, Out] ref IPC_BitData bitData, [In] int numBits);

		public ShiftLeftBitRangeDelegate ShiftLeftBitRange;
		public delegate IPC_Error_Codes ShiftLeftBitRangeDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] int numBits);

		public ShiftRightDelegate ShiftRight;
		public delegate IPC_Error_Codes ShiftRightDelegate([In, Out] ref IPC_BitData bitData, [In] int numBits);

		public ShiftRightBitRangeDelegate ShiftRightBitRange;
		public delegate IPC_Error_Codes ShiftRightBitRangeDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] int numBits);

		public RotateLeftDelegate RotateLeft;
		public delegate IPC_Error_Codes RotateLeftDelegate([In, Out] ref IPC_BitData bitData, [In] int numBits);

		public RotateLeftBitRangeDelegate RotateLeftBitRange;
		public delegate IPC_Error_Codes RotateLeftBitRangeDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] int numBits);

		public RotateRightDelegate RotateRight;
		public delegate IPC_Error_Codes RotateRightDelegate([In, Out] ref IPC_BitData bitData, [In] int numBits);

		public RotateRightBitRangeDelegate RotateRightBitRange;
		public delegate IPC_Error_Codes RotateRightBitRangeDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] int numBits);

		public IsValueDelegate IsValue;
		/// <summary>
		/// pattern is a 32-bit uint, and it is compared against the range given by bitOffset and
		/// bitSize. The outcome arrives in result, separate from the error code.
		/// </summary>
		public delegate IPC_Error_Codes IsValueDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] uint pattern, out IPC_BOOL result);

		public CompareDelegate Compare;
		/// <summary>
		/// The comparison outcome comes back through the int result, because the return value
		/// carries the error code.
		/// </summary>
		public delegate IPC_Error_Codes CompareDelegate([In] ref IPC_BitData left, [In] ref IPC_BitData right, out int result);

		public CompareBitRangeDelegate CompareBitRange;
		/// <summary>
		/// The two ranges are given independently, so they may differ in both offset and size.
		/// </summary>
		public delegate IPC_Error_Codes CompareBitRangeDelegate([In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize, out int result);

		public FindFirstDelegate FindFirst;
		/// <summary>
		/// bitFoundIndex is unsigned, so no negative value is available to mean absence. The
		/// returned code is the only signal a caller has to tell a failed search apart.
		/// </summary>
		public delegate IPC_Error_Codes FindFirstDelegate([In] ref IPC_BitData bitData, out uint bitFoundIndex);

		public FindFirstBitRangeDelegate FindFirstBitRange;
		public delegate IPC_Error_Codes FindFirstBitRangeDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, out uint bitFoundIndex);

		public FindLastDelegate FindLast;
		public delegate IPC_Error_Codes FindLastDelegate([In] ref IPC_BitData bitData, out uint bitFoundIndex);

		public FindLastBitRangeDelegate FindLastBitRange;
		public delegate IPC_Error_Codes FindLastBitRangeDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, out uint bitFoundIndex);

		public AddDelegate Add;
		/// <summary>
		/// The scalar arithmetic forms take a signed 64-bit operand and write a new struct into
		/// result. No managed check is made, so a zero passed to Divide or Modulo goes straight to
		/// the native side, which decides the returned code.
		/// </summary>
		public delegate IPC_Error_Codes AddDelegate([In] ref IPC_BitData bitData, [In] long value, out IPC_BitData result);

		public AddBitRangeDelegate AddBitRange;
		/// <summary>
		/// The BitRange arithmetic forms follow the layout of BitwiseOp: operands come from ranges
		/// of left and right, and the destination is a range in dest. Modulo has no range form in
		/// this table.
		/// </summary>
		public delegate IPC_Error_Codes AddBitRangeDelegate([In, Out] ref IPC_BitData dest, [In] uint destBitOffset, [In] uint destBitSize, [In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize);

		public SubtractDelegate Subtract;
		public delegate IPC_Error_Codes SubtractDelegate([In] ref IPC_BitData bitData, [In] long value, out IPC_BitData result);

		public SubtractBitRangeDelegate SubtractBitRange;
		public delegate IPC_Error_Codes SubtractBitRangeDelegate([In, Out] ref IPC_BitData dest, [In] uint destBitOffset, [In] uint destBitSize, [In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize);

		public MultiplyDelegate Multiply;
		public delegate IPC_Error_Codes MultiplyDelegate([In] ref IPC_BitData bitData, [In] long value, out IPC_BitData result);

		public MultiplyBitRangeDelegate MultiplyBitRange;
		public delegate IPC_Error_Codes MultiplyBitRangeDelegate([In, Out] ref IPC_BitData dest, [In] uint destBitOffset, [In] uint destBitSize, [In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize);

		public DivideDelegate Divide;
		public delegate IPC_Error_Codes DivideDelegate([In] ref IPC_BitData bitData, [In] long value, out IPC_BitData result);

		public DivideBitRangeDelegate DivideBitRange;
		public delegate IPC_Error_Codes DivideBitRangeDelegate([In, Out] ref IPC_BitData dest, [In] uint destBitOffset, [In] uint destBitSize, [In] ref IPC_BitData left, [In] uint leftBitOffset, [In] uint leftBitSize, [In] ref IPC_BitData right, [In] uint rightBitOffset, [In] uint rightBitSize);

		public ModuloDelegate Modulo;
		public delegate IPC_Error_Codes ModuloDelegate([In] ref IPC_BitData bitData, [In] long value, out IPC_BitData result);

		public ParityDelegate Parity;
		/// <summary>
		/// Parity and PopCount report numbers through uint out parameters. For example,
		/// PopCountBitRange over an 8-bit range holding 10110000 counts its set bits as 3.
		/// </summary>
		public delegate IPC_Error_Codes ParityDelegate([In] ref IPC_BitData bitData, out uint parity);

		public ParityBitRangeDelegate ParityBitRange;
		public delegate IPC_Error_Codes ParityBitRangeDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, out uint parity);

		public PopCountDelegate PopCount;
		public delegate IPC_Error_Codes PopCountDelegate([In] ref IPC_BitData bitData, out uint count);

		public PopCountBitRangeDelegate PopCountBitRange;
		public delegate IPC_Error_Codes PopCountBitRangeDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, out uint count);

		public RandomizeDelegate Randomize;
		/// <summary>
		/// Randomize writes a new struct into result. RandomizeBits instead changes a range of the
		/// struct it receives, which is passed as [In] ref.
		/// </summary>
		public delegate IPC_Error_Codes RandomizeDelegate([In] ref IPC_BitData bitData, out IPC_BitData result);

		public RandomizeBitsDelegate RandomizeBits;
		public delegate IPC_Error_Codes RandomizeBitsDelegate([In] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize);

		public SetRandomSeedDelegate SetRandomSeed;
		/// <summary>
		/// The seed call takes a bit data struct along with the seed value. This wrapper keeps no
		/// seed or random state of its own.
		/// </summary>
		public delegate IPC_Error_Codes SetRandomSeedDelegate([In] ref IPC_BitData bitData, [In] uint seedValue);

		public GrowSizeDelegate GrowSize;
		/// <summary>
		/// GrowSize, like the shift, rotate and pattern-setting delegates, passes the struct as
		/// [In, Out]. Its fields are therefore copied back after the call, so the caller's variable
		/// reflects any change the native side makes to them.
		/// </summary>
		public delegate IPC_Error_Codes GrowSizeDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitsToAdd);

		public SetBitRangeToPatternDelegate SetBitRangeToPattern;
		/// <summary>
		/// value is a uint, so the pattern written into the bitSize-bit range starting at bitOffset
		/// is supplied from at most 32 bits.
		/// </summary>
		public delegate IPC_Error_Codes SetBitRangeToPatternDelegate([In, Out] ref IPC_BitData bitData, [In] uint bitOffset, [In] uint bitSize, [In] uint value);
	}
}
