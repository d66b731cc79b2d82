/*
 * Checks that the config sheet parsers skip three header rows, split semicolon lists and
 * pipe-keyed maps, read unparsable numbers as zero, keep the first row of a repeated ID, and read
 * dot decimals under a comma-decimal culture.
 */
using Xunit;

public class ConfigTests
{
    const string HEADER = "ID,YangHuaList,LevelList,ActteckPram,AIRandom,PlayerHP,EnemyHP,BaseBetCoin,SpecifyThemeID,CardsNum\n"
        + "int,list,list,float,map,int,int,int,list,int\n"
        + "编号,洋画,等级,攻击,AI,血,血,注,主题,数量\n";

    [Fact]
    public void TablesSkipHeadersReadListsAndMapsAndKeepTheFirstOfARepeatedId()
    {
        // Row one's AIRandom 0|2;1|5 gives 0 → 2 and 1 → 5, its EnemyHP x reads as 0 and its empty
        // SpecifyThemeID as an empty list. Row two quotes 104;105 and has abc for a float, and row
        // three repeats ID 1.
        var csv = HEADER
            + "1,101;102;103,1;2;3,1.5,0|2;1|5,10,x,100,,3\n"
            + "2,\"104;105\",1;1,abc,3|1,1,1,200,1;2,3\n"
            + "1,999,9,0,0|1,0,0,0,,0\n";

        // A device whose culture writes decimals with a comma reads the sheet's dots all the same.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        var table = EnemyConfig.ReturnDictionary(csv);
        var theme = ThemeConfig.ReturnDictionary("ID,ThemeName,ThemeParam,ThemeDesc\nint,int,float,int\n-,-,-,-\n1,40001,1.1,40101\n");
        // The card sheet's header rows hold only a, b and c, so the three skipped lines are
        // counted, not checked.
        var card = YangHuaConfig.ReturnDictionary("a\nb\nc\n101,1001,10101,f,b,p,1,0,1.5,1,0,,20101\n");
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Assert.Equal(1.1f, theme[1].ThemeParam);
        Assert.Equal(1.5f, card[101].SpParam);

        Assert.Equal(new[] { 1, 2 }, table.Keys);
        Assert.Equal(new[] { 101, 102, 103 }, table[1].YangHuaList);
        Assert.Equal(new[] { 1, 2, 3 }, table[1].LevelList);
        Assert.Equal(5, table[1].AIRandom[1]);
        Assert.Equal(2, table[1].AIRandom[0]);
        Assert.Equal(0, table[1].EnemyHP);
        Assert.Empty(table[1].SpecifyThemeID);
        Assert.Equal(1.5f, table[1].ActteckPram);
        Assert.Equal(0f, table[2].ActteckPram);
        Assert.Equal(new[] { 104, 105 }, table[2].YangHuaList);
        Assert.Equal(new[] { 1, 2 }, table[2].SpecifyThemeID);
    }
}
