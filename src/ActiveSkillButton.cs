/*
 * Drives one active-skill button: it shows the skill's name and detail, starts activation when
 * tapped, and counts down first the active period and then the cool down. Init picks the starting
 * phase. It can wait for the skill's DoActive event, resume an active period that began earlier,
 * or resume a cool down from the skill model's last active time. Select and Init subscribe
 * DoActive to the skill's event. StartActiveCountdown removes it when the active period ends, and
 * PrepareForDestroy removes it if the button is torn down while still active. isActive and
 * isCoolDown block Select and drive the not-ready marker in Update.
 */
using UnityEngine;
using System.Collections;

public class ActiveSkillButton : MonoBehaviour
{
    public UISprite skillSprite;
    public UILabel nameLabel;
    public UILabel detailLabel;
    public UILabel coolDownTimerLabel;
    public GameObject coolDownGo;
    public GameObject notReadyGo;
    public GameObject activeTimeGo;
    public UILabel activeTimeLabel;

    /// <summary>
    /// True from PrepareForDoActive until an active countdown finishes; blocks Select while set.
    /// </summary>
    private bool isActive = false;
    private Skill skill;
    private bool isCoolDown = false;
    /// <summary>
    /// Seconds left in the current cool down, lowered by one each second by Countdown.
    /// </summary>
    private float coolDownTime = 0;
    private float realCoolDownTime;

    public void Init(Skill skill)
    {
        this.skill = skill;
        SetupSkillImage();
        nameLabel.text = skill.skillModel.name;
        detailLabel.text = skill.skillModel.detail + " " + skill.skillModel.value.ToString("N0");
        // A skill already waiting for activation only needs the handler attached; its DoActive
        // event later starts the active countdown.
        if (skill.isWaitToActive)
        {
            PrepareForDoActive();
            skill.DoActive += DoActive;
        }
        else
        {
            // check for lastime do action for late active guy
            if (skill.lastTimeDoActive != -1)
            {
                // lastTimeDoActive holds a DateTime in binary form, and -1 means no activation was
                // recorded. For example, an active time of 30 s with 12 s elapsed resumes the
                // countdown with 18 s left.
                System.DateTime time = System.DateTime.FromBinary(skill.lastTimeDoActive);
                System.TimeSpan duration = System.DateTime.Now - time;
                if (duration.TotalSeconds < skill.GetActiveTime())
                {
                    PrepareForDoActive();
                    StartCoroutine(StartLateActiveCountdown((float)(skill.GetActiveTime() - duration.TotalSeconds)));
                }
                else
                {
                    // The active period is over, so only a cool down may remain.
                    StartLateCoolDown();
                }
            }
            else
            {
                StartLateCoolDown();
            }
        }
    }

    private void StartLateCoolDown()
    {
        // The cool down is measured from the skill model's lastActiveTime. If more time than the
        // reduced cool down has passed, nothing starts and the button is ready at once.
        System.DateTime time = System.DateTime.FromBinary(skill.skillModel.lastActiveTime);
        System.TimeSpan duration = System.DateTime.Now - time;
        // The base cool down is scaled by (100 - xReduceCoolDown) / 100 from the hero model.
        realCoolDownTime = (float)(skill.skillModel.coolDownTime * ((100 - skill.heroModel.xReduceCoolDown) / 100));
        if (duration.TotalSeconds < realCoolDownTime)
        {
            float remainTime = (float)(realCoolDownTime - duration.TotalSeconds);
            StartCoolDown(remainTime);
        }
    }

    public void SetupSkillImage()
    {
        if (skillSprite.atlas.GetSprite(skill.skillModel.scriptName) != null)
        {
            skillSprite.spriteName = skill.skillModel.scriptName;
        }
    }

    public void Select()
    {
        // Refuses while cooling down, while this button is already active, or while the hero is
        // using a skill.
        if (!isCoolDown && !skill.heroController.isUseSkill && !isActive)
        {
            MasterAudio.PlaySound("active_skill", 1.0f);
            Main.instance.CompleteQuest("UltraPower", 1);
            PrepareForDoActive();
            // The handler is attached before the OnActive message is sent, so a DoActive event
            // raised in response is received.
            skill.DoActive += DoActive;
            skill.gameObject.SendMessage("OnActive");
        }
    }

    private void PrepareForDoActive()
    {
        isActive = true;
        activeTimeGo.SetActive(true);
        activeTimeLabel.text = "WAIT TO ACTIVE";
    }

    private void DoActive()
    {
        StartCoroutine(StartActiveCountdown());
    }

    /// <summary>
    /// Counts the skill's active time down in 0.2 s steps, showing minutes:seconds, and then moves
    /// straight into the reduced cool down.
    /// </summary>
    private IEnumerator StartActiveCountdown()
    {
        float activeTime = skill.GetActiveTime();
        while (activeTime > 0)
        {
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(activeTime);
            string timeString = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            activeTimeLabel.text = timeString;
            activeTime -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        activeTimeGo.SetActive(false);
        isActive = false;
        // Detached here so a later activation does not run DoActive twice.
        skill.DoActive -= DoActive;
        realCoolDownTime = (float)(skill.skillModel.coolDownTime * ((100 - skill.heroModel.xReduceCoolDown) / 100));
        StartCoolDown(realCoolDownTime);
    }

    /// <summary>
    /// Same as StartActiveCountdown, but it starts from the remaining seconds of an activation
    /// begun earlier and does not detach DoActive.
    /// </summary>
    private IEnumerator StartLateActiveCountdown(float activeTime)
    {
        while (activeTime > 0)
        {
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(activeTime);
            string timeString = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            activeTimeLabel.text = timeString;
            activeTime -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        activeTimeGo.SetActive(false);
        isActive = false;
        realCoolDownTime = (float)(skill.skillModel.coolDownTime * ((100 - skill.heroModel.xReduceCoolDown) / 100));
        StartCoolDown(realCoolDownTime);
    }

    void Update()
    {
        if (isCoolDown || isActive)
        {
            notReadyGo.SetActive(false);
        }
        else
        {
            // The not-ready marker shows only when this button is idle but the hero is busy with a
            // skill.
            if (skill.heroController.isUseSkill)
            {
                notReadyGo.SetActive(true);
            }
            else
            {
                notReadyGo.SetActive(false);
            }
        }
    }

    private void StartCoolDown(float time)
    {
        isCoolDown = true;
        coolDownGo.SetActive(true);
        coolDownTime = time;
        StartCoroutine(Countdown());
    }

    private IEnumerator Countdown()
    {
        while (coolDownTime > 0)
        {
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(coolDownTime);
            // Hours use TotalHours, so 3725 s shows as "01:02:05".
            string timeString = string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
            coolDownTimerLabel.text = timeString;
            coolDownTime--;
            yield return new WaitForSeconds(1.0f);
        }
        isCoolDown = false;
        coolDownGo.SetActive(false);
    }

    public void PrepareForDestroy()
    {
        // The handler is attached only while active, so it is detached only then.
        if(this.isActive) skill.DoActive -= DoActive;
    }
}
