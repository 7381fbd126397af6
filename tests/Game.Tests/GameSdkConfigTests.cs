using Xunit;

public class GameSdkConfigTests
{
	[Fact]
	public void SortNickKeepsShortNamesAndCutsLongOnes()
	{
		Assert.Equal("abcdef", GameSdkConfig.GetDispSortNick("abcdef"));
		Assert.Equal("abcdefghij", GameSdkConfig.GetDispSortNick("abcdefghij"));
		Assert.Equal("abcdefghi..", GameSdkConfig.GetDispSortNick("abcdefghijk"));
		Assert.Equal("麻将高手来了..", GameSdkConfig.GetDispSortNick("麻将高手来了也行吧"));
	}

	[Fact]
	public void TwoSeatTableShowsTheOtherPlayerOpposite()
	{
		GameSdkConfig.mj_table_type = 1;
		Assert.Equal(2, GameSdkConfig.GetDisplaySite(1));
		Assert.Equal(2, GameSdkConfig.GetPlayerCount());
		GameSdkConfig.mj_table_type = 0;
		Assert.Equal(1, GameSdkConfig.GetDisplaySite(1));
		Assert.Equal("四人麻将-VIP", GameSdkConfig.GetCurRoomName(4));
	}
}

public class ZXBaseTests
{
	[Fact]
	public void CheckKeyWantsThePatternAndTheLength()
	{
		const string userName = "^[0-9a-zA-Z_Α-￥]+$";
		Assert.True(ZXBase.CheckKey(userName, "张三_abc", 2, 16));
		Assert.False(ZXBase.CheckKey(userName, "a", 2, 16));
		Assert.False(ZXBase.CheckKey(userName, "abcdefghijklmnopq", 2, 16));
		Assert.False(ZXBase.CheckKey(userName, "zhang san", 2, 16));
		Assert.True(ZXBase.CheckKey("^[Α-￥]+$", "李四", 2, 15));
		Assert.False(ZXBase.CheckKey("^[Α-￥]+$", "li4", 2, 15));
	}
}
