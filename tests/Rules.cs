/*
 * Checks the game rules one at a time on the fixed starting board, with the tutorial already
 * closed by the constructor. Some tests call inGame methods directly, such as checkBlock,
 * Line.placeLine and Character.matchBlocks, while others drive short drags and read the board
 * afterwards. At reads blocks by grid position, and the fixed layout puts H in columns 0 and 1, A
 * in columns 2 and 3, and D in columns 4 and 5.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Rules : Play
{
    public Rules()
    {
        // Every test starts in play, unpaused, on the fixed board.
        Open("click EnterDungeon", "card 0", "click CloseTut");
    }

    [Fact]
    public void CheckBlockTakesOnlyNeighboursOfTheSameType()
    {
        play.blocksSelected.Add(At(1, 0));
        // Diagonal neighbours count; (2,0) is an A block and (1,2) is two rows away, so both are
        // refused.
        Assert.True(play.checkBlock(At(0, 1)));
        Assert.False(play.checkBlock(At(2, 0)));
        Assert.False(play.checkBlock(At(1, 2)));
        // An enemy can join an A chain, and the chain can go on through it to another A block, but
        // not to an H block.
        At(2, 1).ID = 4;
        play.blocksSelected[0] = At(2, 0);
        Assert.True(play.checkBlock(At(2, 1)));
        play.blocksSelected[0] = At(2, 1);
        Assert.True(play.checkBlock(At(3, 1)));
        Assert.False(play.checkBlock(At(1, 1)));
    }

    [Fact]
    public void AChainOfTwoIsDroppedWithoutATurn()
    {
        // Two blocks are too few: no turn passes, no blocks are taken, the selection is cleared
        // and hp stays 1.
        Do("drag 0,0 0,1");
        Assert.Equal((0, 36), (play.turnNum, play.blocks.Count));
        Assert.Empty(play.blocksSelected);
        Assert.Equal(1, play.character.hp);
    }

    [Fact]
    public void SteppingBackUndoesTheLastStep()
    {
        Block left = At(0, 2), taken = At(1, 2);
        // Going back to (0,1) drops (0,2) from the chain, so the chain taken is (0,0), (0,1),
        // (1,2); (0,2) stays and falls two rows to (0,0).
        Do("drag 0,0 0,1 0,2 0,1 1,2");
        Assert.Equal(1, play.turnNum);
        Assert.Contains(left, play.blocks);
        Assert.DoesNotContain(taken, play.blocks);
        Assert.Equal((0, 0), (left.x, left.y));
    }

    [Theory]
    [InlineData(0, 0, 0, 1, "lineVertical")]
    [InlineData(0, 1, 0, 0, "lineVertical")]
    [InlineData(0, 0, 1, 0, "lineHorizontal")]
    [InlineData(1, 0, 0, 0, "lineHorizontal")]
    [InlineData(0, 0, 1, 1, "lineAscend")]
    [InlineData(1, 1, 0, 0, "lineAscend")]
    [InlineData(1, 0, 0, 1, "lineDescend")]
    [InlineData(0, 1, 1, 0, "lineDescend")]
    public void PlaceLinePicksTheImageForTheDirection(int x1, int y1, int x2, int y2, string image)
    {
        Line line = ((Transform)Object.Instantiate(play.line, new Vector3(0, 0, 0), Quaternion.identity)).GetComponent<Line>();
        line.placeLine(new Vector2(x1, y1), new Vector2(x2, y2), 64, 32);
        Image[] shown = line.lineParent.Cast<Transform>().Select(t => t.GetComponent<Image>()).Where(i => i.enabled).ToArray();
        Assert.Equal(image, Assert.Single(shown).gameObject.name);
        Assert.Same(shown[0].transform, line.line);
        // The line sits at the midpoint, scaled by width 64 and height 32; for example (0,0) to
        // (1,1) gives (32, 16).
        Assert.Equal(((x1 + x2) * 32f, (y1 + y2) * 16f), (line.lineParent.anchoredPosition.x, line.lineParent.anchoredPosition.y));
    }

    [Theory]
    [InlineData(10, 2, 5, 8, false)]
    [InlineData(10, 0, 5, 5, false)]
    [InlineData(2, 2, 5, 0, true)]
    [InlineData(3, 0, 5, -2, true)]
    public void EnemyDamageIsDividedByDefenceAndEndsTheGameAtZero(float hp, float def, int amt, float left, bool over)
    {
        play.character.hp = hp;
        play.character.def = def;
        // Damage is the amount divided by defence, with defence 0 dealing the full amount: 5
        // against defence 2 takes 2, not 2.5, so 10 drops to 8. Reaching zero or below pauses the
        // game and shows Replay.
        play.StartCoroutine(play.character.matchBlocks(4, amt));
        Assert.Equal(left, play.character.hp);
        Assert.Equal(over, play.pause);
        Assert.Equal(over, play.replay.activeInHierarchy);
    }
}
