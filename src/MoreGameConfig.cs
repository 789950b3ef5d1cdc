/// <summary>
/// Holds a fixed table of app entries, each AEAd carrying an id, a name, a description, an icon
/// name and one link field per platform (LinkAndroid, LinkiOS, LinkWP). MoreGameConfig.MoreGameAds
/// is a static array initialized before its first use. It holds twelve entries whose Id equals
/// their array index, 0 through 11, so an Id can serve as an index. The array reference is
/// readonly, but any caller can still change its elements and their public fields. Entries 2 and 3
/// carry the same LinkWP value.
/// </summary>
public class AEAd
{
    
    public int Id;
    public string Name;
    public string Desc;
    public string Icon;
    public string LinkAndroid;
    public string LinkiOS;
    public string LinkWP;
}
public class MoreGameConfig
{
	public MoreGameConfig() { }

    public static readonly AEAd[] MoreGameAds = new []
	{
		new AEAd
		{
			Id = 0,
			Name = "Farm Dozer",
			Desc = "Farm Dozer",
			Icon = "farmdozer",
			LinkAndroid = "https://app.appsflyer.com/com.melrarel.games.farmdozer?pid=Solitaire_moregames_icon&c=icon_20161115", 
			LinkiOS = "https://app.appsflyer.com/id1119445248?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://app.appsflyer.com/9nblggh5whr3?pid=Solitaire_moregames_icon&c=icon_20161115" 
		},
		new AEAd
		{
			Id = 1,
			Name = "Bingo",
			Desc = "Bingo Holiday",
			Icon = "bingo",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.bingo.holiday.free.slots.bash?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1119076708?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://www.microsoft.com/store/apps/9n4bwc903mdr"
		},
		new AEAd
		{
			Id = 2,
			Name = "Luckyo Casino",
			Desc = "Luckyo Casino",
			Icon = "casino",
			LinkAndroid = "https://app.appsflyer.com/com.melrarel.games.casino.saga.poker?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id990503606?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://www.microsoft.com/store/apps/9nblggh1nhsp"
		},
		new AEAd
		{
			Id = 3,
			Name = "Peterpan Slot",
			Desc = "Peter Pan Slot",
			Icon = "epic_casino",
			LinkAndroid = "https://app.appsflyer.com/com.casinogame.games.slots.casino?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1177386928?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://www.microsoft.com/store/apps/9nblggh1nhsp" 
		},
		new AEAd
		{
			Id = 4,
			Name = "Video Poker",
			Desc = "Video Poker",
			Icon = "videopoker",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.video.poker.slots?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS  =  "https://app.appsflyer.com/id1137545124?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP = "https://app.appsflyer.com/9nblggh4426p?pid=Solitaire_moregames_icon&c=icon_20161115"
		},
		new AEAd
		{
			Id = 5,
			Name = "Blackjack 21",
			Desc = "Blackjack 21",
			Icon = "icon_blackjack",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.blackjack21.free.chips?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1150236442?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://app.appsflyer.com/9nblggh3zzh8?pid=Solitaire_moregames_icon&c=icon_20161115" 
		},
		new AEAd
		{
			Id = 6,
			Name = "Spider",
			Desc = "Spider",
			Icon = "icon_spider",
			LinkAndroid = "https://app.appsflyer.com/com.melrarel.Spider?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id519625674?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP = "https://app.appsflyer.com/9pm00b0mp80l?pid=Solitaire_moregames_icon&c=icon_20161115"
		},
		new AEAd
		{
			Id = 7,
			Name = "Prizes Dozer",
			Desc = "Prizes Dozer",
			Icon = "prizedozer",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.coin.prizes.dozer?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1177893494?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://app.appsflyer.com/9nblggh4017z?pid=Solitaire_moregames_icon&c=icon_20161115" 
		},
		new AEAd
		{
			Id = 8,
			Name = "Roulette",
			Desc = "Roulette",
			Icon = "roulette",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.roulette.casino.free?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1148800266?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://www.microsoft.com/store/apps/9wzdncrfj4hd" 
		},
		new AEAd
		{
			Id = 9,
			Name = "Keno Kino",
			Desc = "Keno Kino",
			Icon = "icon_keno",
			LinkAndroid = "https://app.appsflyer.com/com.arcadegame.games.keno.kino.lotto?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1154397980?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP =  "https://app.appsflyer.com/9wzdncrcwspq?pid=Solitaire_moregames_icon&c=icon_20161115"
		},
		new AEAd
		{
			Id = 10,
			Name = "Bubble Match",
			Desc = "Bubble Match",
			Icon = "bubble",
			LinkAndroid = "https://app.appsflyer.com/com.melrarel.freepuzzle.games.bubblejourney?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkiOS = "https://app.appsflyer.com/id1067198627?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP = "https://www.microsoft.com/store/apps/9nblggh4vlgb"
		},
		new AEAd
		{
			Id = 11,
			Name = "Ninja Dozer",
			Desc = "Ninja Dozer",
			Icon = "ninjiadozer",
			LinkAndroid  = "https://app.appsflyer.com/com.arcadegame.games.coin.ninja.sakura.dozer?pid=Solitaire_moregames_icon&c=icon_20161115", 
			LinkiOS = "https://app.appsflyer.com/id1138149612?pid=Solitaire_moregames_icon&c=icon_20161115",
			LinkWP = "https://www.microsoft.com/store/apps/9nblggh4v4rs" 
		}
	};
}
