/*
 * Checks how CAD parameter type names map to TFPDMCommonCADParameterType, and how value comparers
 * reach a PDMParameterValue. Comparers arrive either through a native value variant chosen by kind
 * or by direct assignment. Both the tolerance and the function-pointer comparers are exercised,
 * and the comparer helpers are checked on a value whose comparer property throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TFlex.PdmFramework.Nomenclature;
using Xunit;

public unsafe class ParameterTests
{
    /// <summary>
    /// Callable from native code; values within 1.0 of each other return 1, meaning equal.
    /// </summary>
    private static Comparers.FunctionalDoubleValueComparer.DoubleComparison withinOne = (x, y) => Math.Abs(x - y) <= 1.0 ? 1 : 0;

    /// <summary>Gives the value a comparer of the kind through a native value variant, as the application does.</summary>
    private static void Assign(ulong kind, PDMParameterValue value, long source)
    {
        // The record holds a GC handle to the value at offset 16. The variant is a pointer to the
        // record's address, and the source is passed as raw 64 bits. The handle is freed even when
        // the assignment throws.
        byte* record = stackalloc byte[24];
        GCHandle handle = GCHandle.Alloc(value);
        *(long*)(record + 16) = GCHandle.ToIntPtr(handle).ToInt64();
        long variant = (long)record;
        try
        {
            Module1.AssignValueByKind(kind, (ValueVariant*)&variant, (DoubleSource*)&source);
        }
        finally
        {
            handle.Free();
        }
    }

    [Fact]
    public void CadParameterTypeByName()
    {
        // English and Russian names both map; matching is case-sensitive and null gives Unknown.
        Assert.Equal(TFPDMCommonCADParameterType.Variable, Module1.GetCommonCadParameterType("Variable"));
        Assert.Equal(TFPDMCommonCADParameterType.Variable, Module1.GetCommonCadParameterType("Переменная"));
        Assert.Equal(TFPDMCommonCADParameterType.BillOfMaterialsData, Module1.GetCommonCadParameterType("Bill of Materials Data"));
        Assert.Equal(TFPDMCommonCADParameterType.BillOfMaterialsData, Module1.GetCommonCadParameterType("Данные для спецификации"));
        Assert.Equal(TFPDMCommonCADParameterType.Unknown, Module1.GetCommonCadParameterType("variable"));
        Assert.Equal(TFPDMCommonCADParameterType.Unknown, Module1.GetCommonCadParameterType(null));
    }

    [Fact]
    public void EachKindOfValueVariant()
    {
        var value = new PDMParameterValue { Value = 1.0 };
        // Kind 0 throws and kind 1 leaves no comparer. Kind 2 reads the source bits as a double
        // tolerance, and kind 3 reads them as a function pointer.
        Assert.Throws<InvalidOperationException>(() => Assign(0ul, value, 0L));
        Assign(1ul, value, 0L);
        Assert.Null(Module1.TryGetValueComparer(value));
        double tolerance = 0.01;
        Assign(2ul, value, *(long*)&tolerance);
        Assert.IsType<Comparers.DoubleValueComparer>(value.ValueComparer);
        Assign(3ul, value, Marshal.GetFunctionPointerForDelegate(withinOne).ToInt64());
        Assert.IsType<Comparers.FunctionalDoubleValueComparer>(Module1.TryGetValueComparer(value));
    }

    [Fact]
    public void DoubleComparerTolerance()
    {
        var comparer = new Comparers.DoubleValueComparer(0.01);
        var value = new PDMParameterValue { Value = 1.0 };
        Module1.TrySetValueComparer(value, comparer);
        // With tolerance 0.01, a difference of 0.009 is equal and 0.02 is not, and the int 1
        // matches 1.0. A string never equals a double, while equal strings compare equal.
        Assert.True(value.Equals(new PDMParameterValue { Value = 1.009 }));
        Assert.True(value.Equals(new PDMParameterValue { Value = 1 }));
        Assert.False(value.Equals(new PDMParameterValue { Value = 1.02 }));
        Assert.False(comparer.Equals("1", 1.0));
        Assert.True(comparer.Equals("a", "a"));
    }

    [Fact]
    public void FunctionalComparerAsksTheFunction()
    {
        var comparer = new Comparers.FunctionalDoubleValueComparer(Marshal.GetFunctionPointerForDelegate(withinOne).ToInt64());
        // 10.9 is within 1.0 of 10 and 11.5 is not; a string argument gives false.
        Assert.True(comparer.Equals(10.0, 10.9));
        Assert.False(comparer.Equals(10.0, 11.5));
        Assert.False(comparer.Equals("10", 10.0));
    }

    /// <summary>
    /// A value whose comparer property throws MissingMemberException on get and set.
    /// </summary>
    private sealed class OldParameterValue : PDMParameterValue
    {
        public override IEqualityComparer<object> ValueComparer
        {
            get => throw new MissingMemberException();
            set => throw new MissingMemberException();
        }
    }

    [Fact]
    public void FrameworkWithoutComparerProperty()
    {
        var value = new OldParameterValue();
        // The Try helpers absorb the missing member, the getter giving null, while
        // GetValueComparer lets it propagate.
        Module1.TrySetValueComparer(value, new Comparers.DoubleValueComparer(1.0));
        Assert.Null(Module1.TryGetValueComparer(value));
        Assert.Throws<MissingMemberException>(() => Module1.GetValueComparer(value));
    }
}
