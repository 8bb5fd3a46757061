// The enemy pool's prefabs that the code spawns by name: the enemies LevelManager doesn't load, their bullets, effects and ropes.
public static partial class Scenes
{
    static Scenes()
    {
        enemyPoolPrefabs.AddRange(new[] { "New/Enemy/Enemy10", "New/Enemy/Enemy15", "New/Enemy/Enemy16", "New/Enemy/Enemy17", "New/Enemy/Enemy18", "New/Enemy/Enemy19",
            "Enemy1Bullet", "Enemy3Bullet", "Enemy6Bullet", "Enemy7Bullet", "Enemy8Bullet1", "Enemy8Bullet2", "Enemy8Bullet3", "Enemy10Bullet", "Enemy11Bullet", "Enemy12Bullet",
            "Enemy13Bullet1", "Enemy13Bullet2", "Enemy13Bullet3", "Enemy14Bullet1", "Enemy14Bullet2", "Enemy14Bullet3", "Enemy17Bullet1", "Enemy17Bullet2",
            "Effect_EnemyHit", "Effect_EnemyHit1", "Effect_EnemyHit2", "Effect_EnemyHit3", "Effect_EnemySlash", "Effect_EnemyDead", "Rope" });
        enemyPoolPrefabs.AddRange(bossPoolPrefabs);
    }
}
