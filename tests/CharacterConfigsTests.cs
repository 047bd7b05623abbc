/*
 * Table tests for CharacterConfigs lookups: the slot name for a wear type and id, whether it is in
 * that type's slot list, the atlas file and the wear path, all empty for WearType.None. Character
 * prefabs exist only for levels 0 to 5; other levels give an empty name and a log line.
 */
using System;
using Xunit;
using W = CharacterConfigs.WearType;

public class CharacterConfigsTests : GameTest
{
    /// <summary>
    /// Decoration ids share slots: 17 maps to decoration_2, 18 and 19 to decoration_3, 20 and 21 to
    /// decoration_6, 22 to decoration_7, while the path keeps the id.
    /// </summary>
    [Theory]
    [InlineData(W.Hat, 4, "hat_1", "hats/hat_Atlas", "hat_4")]
    [InlineData(W.Clothes, 4, "cloth_1", "clothes/cloth_Atlas", "cloth_4")]
    [InlineData(W.Decoration, 17, "decoration_2", "decoretions/decoration_Atlas", "decoration_17")]
    [InlineData(W.Decoration, 18, "decoration_3", "decoretions/decoration_Atlas", "decoration_18")]
    [InlineData(W.Decoration, 19, "decoration_3", "decoretions/decoration_Atlas", "decoration_19")]
    [InlineData(W.Decoration, 20, "decoration_6", "decoretions/decoration_Atlas", "decoration_20")]
    [InlineData(W.Decoration, 21, "decoration_6", "decoretions/decoration_Atlas", "decoration_21")]
    [InlineData(W.Decoration, 22, "decoration_7", "decoretions/decoration_Atlas", "decoration_22")]
    [InlineData(W.None, 4, "", "", "")]
    public void WearHasItsSlotAtlasAndPath(W type, int id, string slot, string atlas, string path)
    {
        Assert.Equal(slot, CharacterConfigs.getSlotName(type, id));
        // For None the slot is empty, so the slot list must not contain it.
        Assert.Equal(slot != "", Array.IndexOf(CharacterConfigs.getSlotNames(type), slot) >= 0);
        Assert.Equal(atlas, CharacterConfigs.getAtlasAssetFile(type));
        Assert.Equal(path, CharacterConfigs.getWearPath(type, id));
    }

    [Fact]
    public void CharacterPrefabOnlyForTheSixListedLevels()
    {
        Assert.Equal("common_character", CharacterConfigs.getPrefabByLevel(0));
        Assert.Equal("common_character", CharacterConfigs.getPrefabByLevel(5));
        Assert.Equal("", CharacterConfigs.getPrefabByLevel(-1));
        Assert.Equal("", CharacterConfigs.getPrefabByLevel(6));
        Assert.Contains("level not found :6", Log);
    }
}
