// The games of the hall, set as PlatformGameDefine.game when their button is clicked.

public class GameEntity30M : GameEntity
{
    /// <summary>
    /// Every entity in this file sets the same six inherited fields in its constructor and nothing
    /// else.
    /// </summary>
    public GameEntity30M()
    {
        gameName       = "30M";
        // gameTypeIDs is a string, not a number, and each entity here sets it to "1".
        gameTypeIDs    = "1";
        // gameScene here, as in each entity of this file, is "Game" followed by gameName.
        gameScene      = "Game30M";
        gameIconType   = GameType.Poker;
        // Of the entities here, 30M, BRLZ, HPLZ and NNBR use DeskType_100.
        gameDeskType   = DeskType.DeskType_100;
        // Every entity here opens "GuideDialog" as its guide scene.
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityBBDZ : GameEntity
{
    public GameEntityBBDZ()
    {
        gameName       = "BBDZ";
        gameTypeIDs    = "1";
        gameScene      = "GameBBDZ";
        gameIconType   = GameType.Poker;
        // BBDZ and NNDZ are the only entities here with DeskType_2.
        gameDeskType   = DeskType.DeskType_2;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityBRLZ : GameEntity
{
    public GameEntityBRLZ()
    {
        gameName       = "BRLZ";
        // BRLZ carries the same type id, icon, desk and guide values as 30M.
        gameTypeIDs    = "1";
        gameScene      = "GameBRLZ";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_100;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityFTWZ : GameEntity
{
    public GameEntityFTWZ()
    {
        gameName       = "FTWZ";
        gameTypeIDs    = "1";
        gameScene      = "GameFTWZ";
        gameIconType   = GameType.Poker;
        // DeskType_5 is used by FTWZ, FTWZBS, NNJQ, NNKP and NNTB.
        gameDeskType   = DeskType.DeskType_5;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityFTWZBS : GameEntity
{
    public GameEntityFTWZBS()
    {
        // FTWZBS repeats FTWZ's icon and desk type and differs only in its name and scene.
        gameName       = "FTWZBS";
        gameTypeIDs    = "1";
        gameScene      = "GameFTWZBS";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_5;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityHPLZ : GameEntity
{
    public GameEntityHPLZ()
    {
        // HPLZ matches 30M, BRLZ and NNBR field for field apart from its name and scene.
        gameName       = "HPLZ";
        gameTypeIDs    = "1";
        gameScene      = "GameHPLZ";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_100;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNBR : GameEntity
{
    public GameEntityNNBR()
    {
        // The NN entities here differ in desk type: NNBR 100, NNDZ 2, NNSR 4, and NNJQ, NNKP and
        // NNTB 5.
        gameName       = "NNBR";
        gameTypeIDs    = "1";
        gameScene      = "GameNNBR";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_100;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNDZ : GameEntity
{
    public GameEntityNNDZ()
    {
        // NNDZ has the same settings as BBDZ except its name and scene.
        gameName       = "NNDZ";
        gameTypeIDs    = "1";
        gameScene      = "GameNNDZ";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_2;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNJQ : GameEntity
{
    public GameEntityNNJQ()
    {
        gameName       = "NNJQ";
        gameTypeIDs    = "1";
        gameScene      = "GameNNJQ";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_5;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNKP : GameEntity
{
    public GameEntityNNKP()
    {
        gameName       = "NNKP";
        gameTypeIDs    = "1";
        // NNKP matches NNJQ and NNTB in every field but name and scene.
        gameScene      = "GameNNKP";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_5;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNSR : GameEntity
{
    public GameEntityNNSR()
    {
        gameName       = "NNSR";
        gameTypeIDs    = "1";
        gameScene      = "GameNNSR";
        gameIconType   = GameType.Poker;
        // NNSR and XJ are the only entities here with DeskType_4.
        gameDeskType   = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityNNTB : GameEntity
{
    public GameEntityNNTB()
    {
        gameName       = "NNTB";
        gameTypeIDs    = "1";
        gameScene      = "GameNNTB";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_5;
        gameGuideScene = "GuideDialog";
    }
}

public class GameEntityXJ : GameEntity
{
    public GameEntityXJ()
    {
        // XJ, last in this file, has the same settings as NNSR except name and scene.
        gameName       = "XJ";
        gameTypeIDs    = "1";
        gameScene      = "GameXJ";
        gameIconType   = GameType.Poker;
        gameDeskType   = DeskType.DeskType_4;
        gameGuideScene = "GuideDialog";
    }
}
