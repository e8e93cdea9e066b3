using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void RoundStartsWithBothFightersLandedAndWired()
    {
        var gc = Match.Start("卡牌,巨脚", "花露水,高坚果", aiOff: false);
        Assert.Equal("卡牌(Clone)", gc.OnlinePlayer1.name);
        Assert.Equal("花露水(Clone)", gc.OnlinePlayer2.name);
        Assert.Equal(new[] { "巨脚" }, gc.PlayerOrder1queue.ToArray());
        Assert.Equal(new[] { "高坚果" }, gc.PlayerOrder2queue.ToArray());
        Assert.Equal(-3.92f, Match.One.transform.position.y, 2);
        Assert.Equal(-3.92f, Match.Two.transform.position.y, 2);
        Assert.Equal(1f, gc.LeftHealthBar.value, 2);
        Assert.Equal(1f, gc.RightHealthBar.value, 2);
        Assert.Same(Match.Two, Match.One.OpponentPlayerBase);
        Assert.Same(Match.One, Match.Two.OpponentPlayerBase);
        Assert.True(Match.Two.MyBTAI.BT.enabled);
        Assert.False(Match.One.MyBTAI.BT.enabled);
        Assert.True(Match.Two.IsRight);
    }
}
