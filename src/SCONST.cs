/// <summary>
/// Holds per-game configuration: two plain containers for paired app ids and secrets, and
/// GameEntity subclasses whose constructors each fill inherited fields with fixed values for one
/// game, so choosing a game means constructing its subclass. All mahjong classes share version 45
/// and the "GuideDialog" guide scene. Room-card variants reuse the plain game's name, scene and
/// desk type, and differ only in gameID, gameTypeIDs and guide text.
/// </summary>
public class GameData
{
    public string wxAppId;
    public string wxAppSecret;
    public string wx2AppId;
    public string wx2AppSecret;
}

/// <summary>
/// Declares the same four fields as GameData; neither class sets them here, so they stay null until
/// assigned.
/// </summary>
public class AppData
{
    public string wxAppId;
    public string wxAppSecret;
    public string wx2AppId;
    public string wx2AppSecret;
}

//925 GameEntity
public class GameEntityAll : GameEntity
{
    public GameEntityAll()
    {
        // Only this entity sets bundleId, versionProject and gamePassword; the per-game entities
        // leave them at GameEntity's values.
        bundleId = "qp.az925qp.game925qp";
        versionCode = 66;
        versionName = "1.3";
        gameName   = "All";
        versionProject = 9; 

        // This second assignment replaces the "All" set above, so the constructed entity ends with
        // gameName "925".
        gameName = "925";
        gamePassword = string.Empty;
        gameGuideScene = "GuideDialog";
    }

}


//四川麻将 GameEntity
public class GameEntitySCMJ : GameEntity
{
    public GameEntitySCMJ()
    {
        versionCode    = 45;
        versionName    = "V1.1.0";
        gameName      = "SCMJ";
        gameID        = "1081";
        gameTypeIDs   = "1";
        gameScene     = "GamdSCMJ";
        gameIconType  = GameType.Mahjong;
        gameDeskType  = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
        gameGuideContent = "四川麻将血战到底，血流成河";
    }

}
//血战到底 GameEntity
public class GameEntitySCMJDD : GameEntity
{
    public GameEntitySCMJDD()
    {
        versionCode    = 45;
        versionName    = "V1.1.0";
        gameName       = "SCMJDD";
        gameID         = "1082";
        gameTypeIDs    = "1";
        gameScene      = "GamdSCMJDD";
        gameIconType   = GameType.Mahjong;
        gameDeskType   = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
        gameGuideContent = "四川麻将血战到底，血战到底";
    }
}
//二人麻将 GameEntity
public class GameEntityMJER : GameEntity
{
    public GameEntityMJER()
    {
        versionCode = 45;
        versionName = "V1.1.0";
        gameName = "SCMJDD";
        gameID = "1026";
        gameTypeIDs = "1";
        gameScene = "GameMJER";
        gameIconType = GameType.Mahjong;
        // Two-seat desk, while every other mahjong entity here uses DeskType_4.
        gameDeskType = DeskType.DeskType_2;
        gameGuideScene = "GuideDialog";
        gameGuideContent = "二人麻将";
    }
}

//四川麻将(房卡) GameEntity
public class GameEntityRMSCMJ : GameEntity
{
    public GameEntityRMSCMJ()
    {
        versionCode    = 45;
        versionName    = "V1.1.0";
        gameName       = "SCMJ";
        gameID         = "1404";
        // Room-card entries use gameTypeIDs "0" where the plain versions use "1".
        gameTypeIDs    = "0";
        gameScene      = "GamdSCMJ";
        gameIconType   = GameType.Mahjong;
        gameDeskType   = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
        gameGuideContent = "房卡: 血流成河";
    }

}
//血战到底(房卡) GameEntity
public class GameEntityRMSCMJDD : GameEntity
{
    public GameEntityRMSCMJDD()
    {
        versionCode    = 45;
        versionName    = "V1.1.0";
        gameName       = "SCMJDD";
        gameID         = "1405";
        gameTypeIDs    = "0";
        gameScene      = "GamdSCMJDD";
        gameIconType   = GameType.Mahjong;
        gameDeskType   = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
        gameGuideContent = "房卡: 血战到底";  
    }
}



//通比五张 GameEntity
public class GameEntityTBWZ : GameEntity
{
    public GameEntityTBWZ()
    {
        versionCode    = 41;
        versionName    = "V3.1.1";
        gameName       = "TBWZ";
        gameID         = "1062";
        gameTypeIDs    = "1";
        gameScene      = "GameTBWZ";
        gameIconType   = GameType.Poker;
        // The six-seat desk fits the guide text, which allows two to six players.
        gameDeskType   = DeskType.DeskType_6;
        gameGuideScene = "GuideDialog";
        gameGuideContent ="    通比五张主要流行在湖南、广东、广西地区，它是一款地方性、游戏速度极快、刺激的棋牌游戏。游戏可以由2人到6人同时进行，系统发给玩家每人5张牌，用户将根据5张牌进行排列组合，牌型大的一方获胜。通比五张使用固定注（即大家押注金额相同），没有下注，公平公正，游戏节奏快，深得广大玩家的喜爱。";
    }
}
