// 游戏ID：startup 玩家的第一款游戏
public enum GameId
{
	startup = 1
}
