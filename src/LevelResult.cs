/*
 * Records one level's outcome and turns it into stars and a reward. The constructor copies the
 * kill target and three star rewards from LevelData. During play, code sets IsWin and calls
 * AddKill and OnDamaged. GetStar scores three independent conditions, and GetReward compares that
 * score with the best stars GameContext stores for the current level.
 */
using UnityEngine;
public class LevelResult{
    private AchievementReward[] rewards;

    private bool isWin;
    private bool isDamaged;
    private int getDamageTime;
    private int totalGetDamage;
    private int killedEnemies;
    private int needKill;

    private AchievementReward finalReward;
    /// <summary>
    /// reward list, final reward
    /// star reward, etc
    /// </summary>
    /// <param name="levelData"></param>
    public  LevelResult(LevelData levelData){

        killedEnemies = 0;
        isDamaged = false;
        NeedKill = levelData.needKill;
        // Index i holds the reward for earning i+1 stars, which GetReward(int) relies on.
        rewards = new AchievementReward[3];
        rewards[0] = levelData.star1reward;
        rewards[1] = levelData.star2reward;
        rewards[2] = levelData.star3reward;

    }
    public bool IsWin { get=> isWin;set=>isWin=value; }
    public int NeedKill { get => needKill; set => needKill = value; }

    public void AddKill(int n){
        killedEnemies += n;

        // Kills also add to the persistent achievement counter, not only to this level's tally.
        GameContext.Instance.GetAchieveProfiles().killMonsters += n;
    }
    public void OnDamaged(int dmg){
        isDamaged = true;
        getDamageTime++;
        totalGetDamage += dmg;
    }
    public bool IsWinLevel(){
            return isWin;
    }
    public bool IsKillEnough(out int number){

        number = NeedKill;
        return killedEnemies >= number;
    }
    public bool IsNoDamaged(){

        // Passes when the hero's current HP is at least the level's requirement. It does not read
        // the damage counters kept by OnDamaged.
        return HeroController.instance.hp >= GameContext.Instance.GetCurrentLevelHpRequirement();

    }
    /// <summary>
    /// Each condition adds one star on its own, so star runs from 0 to 3 and the flags can fall in
    /// any combination. For example, a loss with enough kills gives [false,true,false] and star 1.
    /// </summary>
    public bool[] GetStar(out int star)
    {

        bool[] result = new bool[3];
        int number = 0;
        star = 0;
        if (IsWinLevel())
        {
            result[0] = true;
            star += 1;
        }
        if (IsKillEnough(out number))
        {
            result[1] = true;
            star += 1;
        }
        if (IsNoDamaged())
        {
            result[2] = true;
            star += 1;
        }

        return result;

    }

    public AchievementReward GetReward(int star)
    {        
        // Expects star from 1 to 3.
        return rewards[star-1];
    }

    public void SetFinalReward()
    {
        // GetReward reads the hero's live HP, so this caches the reward at the moment of the call.
        // Until then GetFinalReward returns the field's default value.
        finalReward= GetReward();
    }

    public AchievementReward GetFinalReward(){
        return finalReward;
    }

    public AchievementReward GetReward()
    {
        int star;
        GetStar(out star);
        GameContext ctx = GameContext.Instance;
        int bestStar = ctx.GetLevelStars(ctx.GetUserProfiles().curGameLevelIndex);
        // A score that does not beat the stored best earns only a new 30-gold reward. For example,
        // with a best of 2, earning 3 returns star3reward, while earning 2 returns the 30-gold
        // reward.
        if (star <= bestStar)
        {
            AchievementReward replayReward = new AchievementReward();
            replayReward.goldReward = 30;
            return replayReward;
        }
        else
        {
            return GetReward(star);
        }
    }

}
