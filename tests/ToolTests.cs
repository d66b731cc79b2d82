/*
 * Checks shared helpers against hand-worked values: language and config lookups and number
 * formatting in Formula, Bézier path sampling, UnityTools geometry, sorting and scene helpers, and
 * the serialization surrogates for Vector3 and Keyframe. Only the formula test boots the game
 * through TestGame.Start, so that the language and config tables are loaded. The scene test calls
 * Engine.Reset first so that objects from earlier tests are gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Ping and Take are private, so the asserted counts show that SendMessage reaches methods by
    /// name.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public int Pings;
        public int Last;
        void Ping() { Pings++; }
        void Take(int v) { Last = v; }
    }

    [Fact]
    public void FormulaReadsLanguageAndConfigsAndFormatsNumbers()
    {
        TestGame.Start();
        Assert.Equal("宋江", Formula.GetLanguage(10101));
        Assert.Equal("", Formula.GetLanguage(-1));

        Assert.Same(Configs.SkillBaseConfigDict[1001], Formula.GetConfig(Configs.SkillBaseConfigDict, 1001));
        // A missing ID is reported on the console, so output is captured here and restored before
        // the assert.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Assert.Null(Formula.GetConfig(Configs.SkillBaseConfigDict, 999999));
        Console.SetOut(console);
        Assert.Contains("不存在ID:999999", log.ToString());

        // CommonData.LargeNumberKeepBit is 2; decimals are cut, trailing zeros dropped.
        Assert.Equal("3.14|1.23K|1.23M|1M", string.Join("|", new[] { 3.14159, 1234, 1234567, 1e6 }.Select(n => Formula.FormatNumber(n))));
        // With three kept digits and the true flag, trailing zeros stay: 1e6 gives "1.000M" where
        // the default call gave "1M".
        Assert.Equal("1.000M", Formula.FormatNumber(1000000, 3, true));
        Assert.Equal("2.500", Formula.FormatNumber(2.5, 3, true));
        // From 1E+15 the text is in exponent form: divide by the unit's power and round.
        Assert.Equal("2.50AA", Formula.FormatNumber(2.5e15, 2, true));
        // AA stands for 1e15 and AB for 1e18, so 3e18 / 1e18 = 3 with no decimals gives "3AB", and
        // 2.05e18 gives 2.05.
        Assert.Equal("3AB", Formula.FormatNumber(3e18, 0, false));
        Assert.Equal("2.05AB", Formula.FormatNumber(2.05e18, 2, false));
        // A device that writes decimals with a comma gives the same text.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The culture is put back before the assert, so later tests keep the original decimal
        // separator even if the assert fails.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        var formatted = string.Join("|", new[] { 3.14159, 1234, 2.5e18 }.Select(n => Formula.FormatNumber(n, 2, true)));
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Assert.Equal("3.14|1.23K|2.50AB", formatted);

        // A zero gap inside a number gives a single 零 (10005, 100000001), 12 reads 十二 with no
        // leading 一, negatives get a minus sign, and int.MinValue comes out in plain digits.
        Assert.Equal("零|十二|一万|一万零五|一亿零五万|一亿零一|-十五|-2147483648", string.Join("|",
            new[] { 0, 12, 10000, 10005, 100050000, 100000001, -15, int.MinValue }.Select(Formula.NumberToChinese)));
    }

    [Fact]
    public void BezierPathFollowsCubicAndQuadraticCurvesFromListsAndArrays()
    {
        var cubic = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) };
        // Four segments give five points, the start plus one per step, and the array and list
        // overloads must agree.
        var fromArray = new List<Vector3>(BezierPath.GetBezierPathPoints(cubic, BezierTP.Cubic, 4));
        var fromList = BezierPath.GetBezierPathPoints(new List<Vector3>(cubic), BezierTP.Cubic, 4);
        // The first point, then t = .25, .5, .75, then the end point.
        Assert.Equal(fromArray, fromList);
        // At t = .5 a cubic weighs its points 1/8, 3/8, 3/8, 1/8, so x = 3/8 + 1/8 = 0.5 and y =
        // 3/8 + 3/8 = 0.75.
        Assert.Equal(new[] { cubic[0], new Vector3(0.5f, 0.75f, 0), cubic[3] }, new[] { fromList[0], fromList[2], fromList[4] });
        Assert.Equal(5, fromList.Count);

        var quad = new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) };
        fromArray = new List<Vector3>(BezierPath.GetBezierPathPoints(quad, BezierTP.Quadratic, 4));
        fromList = BezierPath.GetBezierPathPoints(new List<Vector3>(quad), BezierTP.Quadratic, 4);
        Assert.Equal(fromArray, fromList);
        // At t = .5 a quadratic weighs its points .25, .5, .25, so (0,0), (1,2), (2,0) give (1,1).
        Assert.Equal(new[] { quad[0], new Vector3(1, 1, 0), quad[2] }, new[] { fromList[0], fromList[2], fromList[4] });
    }

    [Fact]
    public void UnityToolsMeasureSortFindAndSetObjects()
    {
        Engine.Reset();
        var box = new Bounds(Vector3.zero, new Vector3(2, 2, 2));
        // Only x and y count, so z = 50 is still inside, and the edge x = 1 is inside while 1.01
        // is not.
        Assert.True(UnityTools.InsideBound2D_XY(box, new Vector3(1, -1, 50)));
        Assert.False(UnityTools.InsideBound2D_XY(box, new Vector3(1.01f, 0, 0)));
        Assert.Equal(90f, UnityTools.Angle(Vector3.right, Vector3.forward, Vector3.up), 3);
        // Swapping the vectors gives 270 rather than -90, so the angle is reported in the 0 to 360
        // range.
        Assert.Equal(270f, UnityTools.Angle(Vector3.forward, Vector3.right, Vector3.up), 3);
        // z is ignored: (3,4,7) measures 5.
        Assert.Equal(5f, UnityTools.Magintude2D_XY(new Vector3(3, 4, 7)));
        Assert.Equal(5f, UnityTools.Magintude2D_XY(Vector3.zero, new Vector3(3, 4, 0)));

        var data = new List<int> { 5, 3, 8, 1, 3, 9, 0, 7 };
        UnityTools.QuickSort(data, (a, b) => a - b);
        Assert.Equal(new[] { 0, 1, 3, 3, 5, 7, 8, 9 }, data);
        // An empty list must sort without throwing.
        UnityTools.QuickSort(new List<int>(), (a, b) => a - b);

        UnityEngine.Random.InitState(3);
        // Center (10,20) with size (4,2) bounds x to 8..12 and y to 19..21.
        Vector2 p = UnityTools.RandomBoundsPos(new Bounds(new Vector3(10, 20, 0), new Vector3(4, 2, 0)));
        Assert.True(p.x >= 8 && p.x <= 12 && p.y >= 19 && p.y <= 21);
        // With no digit count three decimals are kept, so 1.23456 becomes 1.235, and with one
        // digit 2.26 becomes 2.3.
        Assert.Equal(1.235f, UnityTools.V3_Round(new Vector3(1.23456f, 0, 0)).x);
        Assert.Equal(2.3f, UnityTools.V3_Round(new Vector3(0, 2.26f, 0), 1).y);

        var ui = new GameObject("UI");
        var panel = new GameObject("Panel");
        panel.transform.SetParent(ui.transform);
        var btn = new GameObject("Btn");
        btn.transform.SetParent(panel.transform);
        // The panel is inactive, so the path lookups below must still reach Btn through an
        // inactive parent.
        panel.SetActive(false);
        Assert.Same(ui.transform, UnityTools.GameObject_FindEx("UI"));
        Assert.Same(btn.transform, UnityTools.GameObject_FindEx("UI/Panel/Btn"));
        Assert.Null(UnityTools.GameObject_FindEx("Nope/Btn"));
        Assert.Equal("UI/Panel/Btn", btn.transform.GetPath());
        Assert.Equal("", TransformExt.GetPath(null));

        // Without the flag only the root gets the layer, and with true the children get it too.
        UnityTools.SetLayer(ui, 5);
        Assert.Equal((5, 0), (ui.layer, btn.layer));
        ui.SetLayer(6, true);
        Assert.Equal((6, 6), (panel.layer, btn.layer));

        // The first call adds the component, and later calls through both the static and the
        // extension form return that same instance.
        var receiver = UnityTools.AddOrGetComponent<Receiver>(ui);
        Assert.Same(receiver, ui.AddOrGetComponent<Receiver>());
        Assert.Same(receiver, UnityTools.AddOrGetComponent<Receiver>(ui));
        UnityTools.SendMessage(receiver, "Ping");
        UnityTools.SendMessage(receiver, "Take", 42);
        // An unknown method name must not throw or change the counters.
        UnityTools.SendMessage(receiver, "Missing");
        Assert.Equal((1, 42), (receiver.Pings, receiver.Last));
    }

    [Fact]
    public void SurrogatesRoundTripVector3AndKeyframe()
    {
        var context = new StreamingContext(StreamingContextStates.All);
        var selector = new SurrogateSelector();
        selector.AddSurrogate(typeof(Vector3), context, new Vector3SerializationSurrogate());
        selector.AddSurrogate(typeof(Keyframe), context, new KeyframeSerializationSurrogate());

        // The surrogate writes the value into a SerializationInfo and then fills a fresh default
        // instance from it; the boxed result of SetObjectData is returned because these are
        // structs.
        object RoundTrip(object value)
        {
            var surrogate = selector.GetSurrogate(value.GetType(), context, out var found);
            var info = new SerializationInfo(value.GetType(), new FormatterConverter());
            surrogate.GetObjectData(value, info, context);
            return surrogate.SetObjectData(Activator.CreateInstance(value.GetType()), info, context, found);
        }

        Assert.Equal(new Vector3(1.5f, -2, 3), (Vector3)RoundTrip(new Vector3(1.5f, -2, 3)));
        // Every field is given a distinct non-default value, so a field the surrogate drops shows
        // up as a mismatch.
        var key = new Keyframe(0.5f, 2f)
        {
            inTangent = 1, outTangent = -1, inWeight = 0.25f, outWeight = 0.75f,
            weightedMode = WeightedMode.Both, tangentMode = 3,
        };
        var back = (Keyframe)RoundTrip(key);
        Assert.Equal((0.5f, 2f, 1f, -1f, 0.25f, 0.75f, WeightedMode.Both, 3),
            (back.time, back.value, back.inTangent, back.outTangent, back.inWeight, back.outWeight, back.weightedMode, back.tangentMode));
    }
}
