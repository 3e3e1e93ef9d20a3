/*
 * String constants shared across the game: names for bullets, enemies, army units and UI elements,
 * and keys for localized text. Being const, each value is compiled into the code that uses it, so
 * every use changes when a value here is edited and the project is rebuilt.
 */
using UnityEngine;

public static class ConstString
{
    //Objname
    public const string strBullet = "Bullet";
    /// <summary>
    /// Bullet variants all carry the "Bullet" suffix of the base name above.
    /// </summary>
    public const string strAirBullet = "AirBullet";
    public const string strMagnetBullet = "MagnetBullet";
    public const string strSonicBullet = "SonicBullet";
    public const string strLootBullet = "LootBullet";
    public const string strCannonLaserBullet = "CannonLaserBullet";
    public const string strHealthbar = "Healthbar";
    public const string strPlaying = "Playing";
    public const string strKillEnemy = "KillEnemy";
    public const string strEndCube = "EndCube";
    public const string strLostEnemy = "LostEnemy";
    /// <summary>
    /// Enemy and army names come in ground and "Air" pairs.
    /// </summary>
    public const string strEnemy = "Enemy";
    public const string strEnemyAir = "EnemyAir";
    public const string strArmy = "Army";
    public const string strArmyAir = "ArmyAir";
    public const string strArmyCamp = "ArmyCamp";
    public const string strArmyStandby = "ArmyStandby";
    public const string strCannon = "Cannon";
    public const string strAttackChk = "AttackChk";
    public const string strArmyCell = "ArmyCell";
    public const string strArmySellTouchScript = "ArmySellTouchScript";
    public const string strArmyUpgrade = "ArmyUpgrade";
    public const string strArmyBuy = "ArmyBuy";
    public const string strEnemyScream = "EnemyScream";

    //Google ID
    public const string strRankingID = "YOUR_LEADERBOARD_ID";

    //Layout
    public const string strPlayGame = "PlayGame";
    public const string strPlay = "Play";
    public const string strOption = "Option";
    public const string strRanking = "Ranking";
    public const string strHelp = "Help";
    /// <summary>
    /// Same text as the "app_name" literal that GM_Main.UpdateLanguage passes to getString; the two
    /// are not linked, so editing one leaves the other unchanged.
    /// </summary>
    public const string strApp_name = "app_name";
    /// <summary>
    /// Music and Effect, like GoogleLogin, Continue and Quit below, equal the literal keys
    /// OptionScript.UpdateLanguage looks up in the language table.
    /// </summary>
    public const string strMusic = "Music";
    public const string strEffect = "Effect";
    public const string strGoogleLogin = "GoogleLogin";
    public const string strGoogleLoginMsg = "GoogleLoginMsg";
    /// <summary>
    /// On and Off match the literals OptionScript passes to getString for every toggle label.
    /// </summary>
    public const string strOn = "On";
    public const string strOff = "Off";

    /// <summary>
    /// Lowercase, unlike its neighbours; language table lookups go through a Hashtable and are
    /// case-sensitive, so a key must match the XML name attribute exactly.
    /// </summary>
    public const string strSelectstage = "selectstage";
    public const string strContinue = "Continue";
    public const string strQuit = "Quit";

    public const string strNextStage = "NextStage";
    public const string strRetry = "Retry";
    public const string strMain = "Main";
    public const string strRankingScreen = "RankingScreen";

    public const string strCannonMove = "CannonMove";
    public const string strLaserShot = "LaserShot";
    public const string strBulletLaser = "BulletLaser";
    public const string strArmyMove = "ArmyMove";
    public const string strArmyUpgradeMsg = "ArmyUpgradeMsg";
    public const string strShotMoveDestroy = "ShotMoveDestroy";
    public const string strShotMoveAttack = "ShotMoveAttack";

    public const string strUpgradeTitle = "UpgradeTitle";
    public const string strSellTitle = "SellTitle";

    public const string strBoss = "Boss";
    public const string strAir = "Air";
    public const string strFast = "Fast";
    public const string strBonus = "Bonus";
    public const string strLooting = "Looting";

    public const string strNotEnoughMoney = "NotEnoughMoney";

    public const string strArmyShotSound = "ArmyShotSound";
}
