// The enemy pool's prefabs that the bosses spawn by name (their skills, warnings and effects), added with the enemies' in the static constructor.
public static partial class Scenes
{
    static readonly string[] bossPoolPrefabs = { "BossSkillAreaWarning", "BossSkillWarning", "Boss5ShowUp1", "Boss5ShowUp2", "Boss5Skill1", "Boss5Skill2", "Boss5Skill3", "Boss5Skill4",
        "Boss6Skill1", "Boss6Skill2", "Boss6Skill1Explison", "Boss6Skill2Explison", "Boss7Skill1", "Boss7Skill2", "Boss7Skill2Explison", "Boss7Skill3", "Boss7Skill4",
        "Boss8Skill1", "Boss8Skill1Explosion", "Boss8Skill2", "Boss8Skill3Charge", "Boss8Skill3", "Boss8Skill3Explosion", "Boss8Skill4",
        "Boss9ShowUp", "Boss9Skill1", "Boss9Skill1Charge", "Boss9Skill1Explosion", "Boss9Skill2", "Boss9Skill2Charge", "Boss9Skill2Explosion", "Boss9Skill3", "Boss9Skill4" };
}
