using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 签到管理员，负责管理签到的数据
/// </summary>
public class SignInManager : MonoBehaviour
{
    /// <summary>
    /// 签到总时长，也就是可以连续签到的最长天数
    /// </summary>
    [HideInInspector] public int maxSignCombo=7;

    /// <summary>
    /// 连续签到的奖励
    /// </summary>
    public object[] signReward;

    /// <summary>
    /// 下一次签到应获得的奖励
    /// </summary>
    private int nextSignIndex = 0;

    /// <summary>
    /// 上次签到的日期
    /// </summary>
    private DateTime lastSignDate;

    /// <summary>
    /// 上次签到的奖励
    /// </summary>
    private int lastSignIndex = -1;

    /// <summary>
    /// 登记的签到情况
    /// </summary>
    private List<SignInRecord> recordList;

    /// <summary>
    /// 初始化签到状态
    /// 检查签到的状态
    /// </summary>
    public void InitSignInState()
    {
        // Device time is local and can be changed by the user.
        var deviceTime = DateTime.Now;//设备日期
        // Always 0, so only the first record gets a date.
        var recordIndex = 0;//签到的记录
        InstantiateRecordList();
        InitRecordState(recordIndex, deviceTime);
    }

    /// <summary>
    /// 按奖励列表创建签到记录
    /// </summary>
    private void InstantiateRecordList()
    {
        recordList = new List<SignInRecord>();
        // maxSignCombo follows the reward array length and overrides the default of 7; an empty
        // array leaves no records.
        maxSignCombo = signReward.Length;
        for (int i = 0; i < signReward.Length; i++)
        {
            SignInRecord record = new SignInRecord(signReward[i]);
            recordList.Add(record);
            // index is set after the record is added; the record is the same object, so the list
            // sees it.
            record.index = i;
        }
    }

    /// <summary>
    /// 更新记录的状态
    /// </summary>
    /// <param name="index">今天所在的索引位置</param>
    private void InitRecordState(int index, DateTime date)
    {
        // Throws when recordList is empty, meaning no rewards are set.
        recordList[index].SignIn(date);
        // Records before index are marked signed without a date. With index 0 this loop does not
        // run.
        for (int i = index - 1; i >= 0; i--)
        {
            recordList[i].SignIn();
        }
    }

    /// <summary>
    /// 该账号一直没签到过
    /// </summary>
    /// <returns></returns>
    public bool IsNoneSigned()
    {
        if (nextSignIndex == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 可以获取第n个签到奖励
    /// </summary>
    /// <returns></returns>
    public int GetNextSignIndex()
    {
        return nextSignIndex;
    }

    /// <summary>
    /// 签到，将最后签到 的日期设置成今天
    /// </summary>
    public void Sign()
    {
        // lastSignIndex -1 means no sign-in in the current cycle; the first sign-in moves it to 0.
        if (lastSignIndex < 0)
        {
            //没有签过到，
            lastSignDate = DateTime.Today;
            lastSignIndex = 0;
        }
        else
        {
            lastSignDate = DateTime.Today;
            lastSignIndex++;
        }
        nextSignIndex = lastSignIndex + 1;
    }

    /// <summary>
    /// 今天是否已签到
    /// </summary>
    /// <returns></returns>
    public bool IsTodaySigned()
    {
        // Both sides are midnight dates because Sign stores DateTime.Today.
        if (lastSignDate == DateTime.Today)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 中断了签到
    /// </summary>
    /// <returns></returns>
    public bool IsSignInterrupted()
    {
        //这次登记的时间和上次签到的时间相差一天以上，需要补签
        if ((DateTime.Today - lastSignDate.Date).TotalDays > 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否签到完成了当前循环
    /// </summary>
    /// <returns></returns>
    public bool IsSignComboFinished()
    {
        // With 7 rewards the cycle is finished once lastSignIndex reaches 6.
        if (lastSignIndex >= maxSignCombo-1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 重置签到连击
    /// </summary>
    public void ResetSignCombo()
    {
        lastSignIndex = -1;
    }

    /// <summary>
    /// 发放签到奖励
    /// </summary>
    public void DistributeSignInReward()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/// <summary>
/// One sign-in slot holding its reward and whether it has been claimed.
/// </summary>
public class SignInRecord
{
    /// <summary>
    /// 奖励的物品
    /// </summary>
    public object rewardObject;

    /// <summary>
    /// 是否已签到
    /// </summary>
    public bool IsSigned;

    public DateTime signedDay;
    public int index;

    public SignInRecord(object reward)
    {
        rewardObject = reward;
        IsSigned = false;
    }

    /// <summary>
    /// 标记为已签到，并记录时间
    /// </summary>
    public void SignIn(DateTime date)
    {
        signedDay = date;
        IsSigned = true;
    }

    /// <summary>
    /// 标记为已签到，不记录时间
    /// </summary>
    public void SignIn()
    {
        IsSigned = true;
    }
}
