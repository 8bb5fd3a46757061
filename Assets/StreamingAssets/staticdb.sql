-- staticdb: the game's read-only data (st_* tables); columns as in the [Table]/[Column] classes.
CREATE TABLE st_gun(id INTEGER PRIMARY KEY, name TEXT, "index" INTEGER, gun INTEGER, gunType TEXT, quality INTEGER, qualityType TEXT, rank INTEGER, attackdamage REAL, hitrating REAL, lethality REAL, criticalstrike REAL, criticalstrikedamage REAL, bulletcount INTEGER, reloadtime REAL, stability REAL, power REAL, attackspeed REAL, "range" REAL, material TEXT, description TEXT);
CREATE TABLE st_map(id INTEGER PRIMARY KEY, chapterId INTEGER, chapterName_cn TEXT, enemyType TEXT, enemyAttackRatio REAL, enemyHpRatio REAL, enemyDefenseRatio REAL, bossID INTEGER, bossAttack INTEGER, bossHp INTEGER, bossName_cn TEXT, turretAttack INTEGER, turretHp INTEGER, target_cn TEXT, mission TEXT, type TEXT, drop1 TEXT, drop2 TEXT, drop3 TEXT, drop4 TEXT, drop5 TEXT, drop6 TEXT, coin INTEGER, fightpoint INTEGER, star1 TEXT, star2 INTEGER, star3 INTEGER);
CREATE TABLE st_role(id INTEGER PRIMARY KEY, name TEXT, quality INTEGER, info TEXT, talent TEXT, skill1id INTEGER, skill1name TEXT, skill2id INTEGER, skill2name TEXT, skill3id INTEGER, skill3name TEXT, price INTEGER);
CREATE TABLE st_material(id INTEGER PRIMARY KEY, name TEXT, quality INTEGER, qualityType TEXT, prefix INTEGER, part INTEGER, partType TEXT, description TEXT);
CREATE TABLE st_equipment(id INTEGER PRIMARY KEY, name_cn TEXT, name_en TEXT, part INTEGER, partType TEXT, quality INTEGER, qualityType TEXT, property TEXT, propertyType TEXT, roleId INTEGER);
CREATE TABLE st_upgrade(id INTEGER PRIMARY KEY, equipment INTEGER, level INTEGER, material91 INTEGER, material92 INTEGER, material93 INTEGER, material94 INTEGER, material95 INTEGER, material96 INTEGER, material97 INTEGER, material98 INTEGER, material99 INTEGER, material100 INTEGER, price INTEGER);
CREATE TABLE st_chapterreward(id INTEGER PRIMARY KEY, rewardtype TEXT, rewardid TEXT, rewardcount TEXT);
CREATE TABLE st_enemy(id INTEGER PRIMARY KEY, attackdamage REAL, hp INTEGER, defense REAL, dodge REAL, attackspeed REAL, movementspeed REAL, warningdistanceX REAL, warningdistanceY REAL, attackdistance REAL, deadtime REAL, build INTEGER, type INTEGER);
CREATE TABLE st_expcard(id INTEGER PRIMARY KEY, name TEXT, quality INTEGER, exp INTEGER, price INTEGER);
CREATE TABLE st_talking(id INTEGER PRIMARY KEY, mapId INTEGER, position TEXT, icon TEXT, name TEXT, content TEXT);

-- gun: category 1-6; material: the four st_material parts that compose it
INSERT INTO st_gun VALUES
(1,'M870',1,1,'Shotgun',1,'普通',4,60,10,20,20,50,16,30,40,5,20,60,'4,7,10,13','Pump shotgun.'),
(2,'M4A1',1,2,'Rifle',1,'普通',4,30,10,15,15,40,60,40,50,3,100,120,'1,7,10,13','Assault rifle.'),
(3,'Pulse',2,3,'Laser',2,'优秀',8,40,12,25,20,50,40,35,60,4,50,150,'2,5,11,14','Pulse laser.'),
(4,'RPG-7',2,4,'Rocket',2,'优秀',8,120,12,40,10,80,8,20,30,8,12,100,'2,5,8,14','Rocket launcher.'),
(5,'MP5',1,5,'SMG',1,'普通',4,20,10,10,25,40,80,45,40,2,150,80,'1,4,7,10','Submachine gun.'),
(6,'AWM',2,6,'Sniper',2,'优秀',8,150,15,50,30,100,10,25,80,6,10,200,'5,8,11,14','Sniper rifle.'),
(7,'AA-12',3,1,'Shotgun',3,'精良',12,90,12,30,30,70,24,40,50,6,25,70,'6,9,12,15','Automatic shotgun.'),
(8,'SCAR',3,2,'Rifle',3,'精良',12,45,12,25,20,60,80,50,60,4,110,130,'3,9,12,15','Battle rifle.'),
(9,'Tesla',3,3,'Laser',3,'精良',12,60,14,35,25,70,50,45,70,5,60,160,'3,6,12,15','Arc laser.'),
(10,'M32',4,4,'Rocket',4,'稀有',16,180,14,60,15,100,12,30,40,9,14,110,'3,6,9,15','Grenade launcher.'),
(11,'G28',4,5,'SMG',4,'稀有',16,35,14,20,35,60,100,60,50,3,170,90,'3,6,9,12','Sign-in gun of day 7.'),
(12,'Barrett',4,6,'Sniper',4,'稀有',16,220,18,80,40,150,12,35,90,8,11,220,'6,9,12,15','Heavy sniper rifle.');

-- maps: 8 to a chapter; type names a Game_Type_Enum; drops are "id,count" (id > 100: exp card id - 100)
INSERT INTO st_map VALUES
(1,1,'废墟都市','1,2',1,1,1,0,0,0,NULL,20,300,'消灭所有敌人','kill','Normal','1,2','101,1','91,1',NULL,NULL,NULL,200,100,'完成关卡',180,80),
(2,1,'废墟都市','1,2,3',1.1,1.1,1.1,0,0,0,NULL,22,330,'消灭所有敌人','kill','Normal','4,2','101,1','91,1',NULL,NULL,NULL,220,110,'完成关卡',180,80),
(3,1,'废墟都市','2,3,4',1.2,1.2,1.2,0,0,0,NULL,24,360,'抵达撤离点','escape','ForceMoving','7,2','101,2','92,1',NULL,NULL,NULL,240,120,'完成关卡',180,80),
(4,1,'废墟都市','1,3',1.3,1.3,1.3,5,60,3000,'激光巨像',26,390,'击败首领','boss','Normal','10,2','102,1','92,1','3,1',NULL,NULL,400,130,'完成关卡',240,70),
(5,1,'废墟都市','4,5,7',1.4,1.4,1.4,0,0,0,NULL,28,420,'登上塔顶','climb','Vertical','13,2','102,1','93,1',NULL,NULL,NULL,260,140,'完成关卡',180,80),
(6,1,'废墟都市','5,6,8',1.5,1.5,1.5,0,0,0,NULL,30,450,'消灭所有敌人','kill','Normal','2,2','102,1','93,1',NULL,NULL,NULL,280,150,'完成关卡',180,80),
(7,1,'废墟都市','6,8,9',1.6,1.6,1.6,0,0,0,NULL,32,480,'抵达撤离点','escape','ForceMoving','5,2','102,2','94,1',NULL,NULL,NULL,300,160,'完成关卡',180,80),
(8,1,'废墟都市','7,9',1.7,1.7,1.7,6,80,4000,'导弹战车',34,510,'击败首领','boss','VerticalBoss','8,2','103,1','94,1','6,1',NULL,NULL,500,170,'完成关卡',240,70),
(9,2,'地下基地','9,11',1.8,1.8,1.8,0,0,0,NULL,36,540,'消灭所有敌人','kill','Normal','11,2','103,1','95,1',NULL,NULL,NULL,320,180,'完成关卡',180,80),
(10,2,'地下基地','11,12',1.9,1.9,1.9,7,100,5000,'爆破专家',38,570,'击败首领','boss','Normal','14,2','103,1','95,1','9,1',NULL,NULL,600,190,'完成关卡',240,70),
(11,2,'地下基地','12,13',2,2,2,0,0,0,NULL,40,600,'抵达撤离点','escape','ForceMoving','3,1','103,2','96,1',NULL,NULL,NULL,340,200,'完成关卡',180,80),
(12,2,'地下基地','13,14',2.1,2.1,2.1,8,120,6000,'重装机甲',42,630,'击败首领','boss','Normal','6,1','104,1','96,1','12,1',NULL,NULL,700,210,'完成关卡',240,70),
(13,2,'地下基地','14,15',2.2,2.2,2.2,0,0,0,NULL,44,660,'登上塔顶','climb','Vertical','9,1','104,1','97,1',NULL,NULL,NULL,360,220,'完成关卡',180,80),
(14,2,'地下基地','15,16',2.3,2.3,2.3,0,0,0,NULL,46,690,'消灭所有敌人','kill','Normal','12,1','104,1','98,1',NULL,NULL,NULL,380,230,'完成关卡',180,80),
(15,2,'地下基地','16,17,18',2.4,2.4,2.4,0,0,0,NULL,48,720,'抵达撤离点','escape','ForceMoving','15,1','104,1','99,1',NULL,NULL,NULL,400,240,'完成关卡',180,80),
(16,2,'地下基地','17,18,19',2.5,2.5,2.5,9,150,8000,'异形母体',50,750,'击败首领','boss','Normal','15,1','104,2','100,1','3,2',NULL,NULL,1000,250,'完成关卡',240,70);

INSERT INTO st_role VALUES
(1,'Hunter',1,'Veteran soldier.','Reloads fast.',1,'Blade Rush',0,NULL,0,NULL,0),
(2,'Medic',2,'Field medic.','Heals over time.',2,'Bomb Drop',0,NULL,0,NULL,5000),
(3,'Gunner',2,'Heavy gunner.','More ammo.',3,'Barrage',0,NULL,0,NULL,8000),
(4,'Scout',3,'Fast scout.','Dodges more.',4,'Shadow Step',0,NULL,0,NULL,12000),
(5,'Engineer',3,'Drone engineer.','Stronger turrets.',5,'Drone',0,NULL,0,NULL,16000),
(6,'Commander',4,'Squad leader.','Better crits.',6,'Airstrike',0,NULL,0,NULL,20000);

-- gun parts 1-15 (part 1-5, tier = quality 1-3); equipment materials 91-100
INSERT INTO st_material VALUES
(1,'Barrel I',1,'普通',1,1,'Barrel','Gun part.'),(2,'Barrel II',2,'优秀',2,1,'Barrel','Gun part.'),(3,'Barrel III',3,'精良',3,1,'Barrel','Gun part.'),
(4,'Stock I',1,'普通',1,2,'Stock','Gun part.'),(5,'Stock II',2,'优秀',2,2,'Stock','Gun part.'),(6,'Stock III',3,'精良',3,2,'Stock','Gun part.'),
(7,'Scope I',1,'普通',1,3,'Scope','Gun part.'),(8,'Scope II',2,'优秀',2,3,'Scope','Gun part.'),(9,'Scope III',3,'精良',3,3,'Scope','Gun part.'),
(10,'Magazine I',1,'普通',1,4,'Magazine','Gun part.'),(11,'Magazine II',2,'优秀',2,4,'Magazine','Gun part.'),(12,'Magazine III',3,'精良',3,4,'Magazine','Gun part.'),
(13,'Trigger I',1,'普通',1,5,'Trigger','Gun part.'),(14,'Trigger II',2,'优秀',2,5,'Trigger','Gun part.'),(15,'Trigger III',3,'精良',3,5,'Trigger','Gun part.'),
(91,'Cloth',1,'普通',0,0,'Material','Armour material.'),(92,'Plate',1,'普通',0,0,'Material','Armour material.'),
(93,'Fiber',1,'普通',0,0,'Material','Armour material.'),(94,'Ammo Belt',1,'普通',0,0,'Material','Armour material.'),
(95,'Kevlar',2,'优秀',0,0,'Material','Armour material.'),(96,'Alloy',2,'优秀',0,0,'Material','Armour material.'),
(97,'Nano Fiber',3,'精良',0,0,'Material','Armour material.'),(98,'Ammo Rig',3,'精良',0,0,'Material','Armour material.'),
(99,'Core Chip',4,'稀有',0,0,'Material','Armour material.'),(100,'Power Cell',4,'稀有',0,0,'Material','Armour material.');

-- equipment: slot part 1-4, three tiers each: id = (part - 1) * 3 + tier
INSERT INTO st_equipment VALUES
(1,'作战头盔','Helmet I',1,'Helmet',1,'普通','hp','HP',1),(2,'强化头盔','Helmet II',1,'Helmet',2,'优秀','hp','HP',1),(3,'精英头盔','Helmet III',1,'Helmet',3,'精良','hp','HP',1),
(4,'作战护甲','Armour I',2,'Armour',1,'普通','def','DEF',1),(5,'强化护甲','Armour II',2,'Armour',2,'优秀','def','DEF',1),(6,'精英护甲','Armour III',2,'Armour',3,'精良','def','DEF',1),
(7,'作战靴','Boots I',3,'Boots',1,'普通','evd,hp','EVD,HP',1),(8,'强化靴','Boots II',3,'Boots',2,'优秀','evd,hp','EVD,HP',1),(9,'精英靴','Boots III',3,'Boots',3,'精良','evd,hp','EVD,HP',1),
(10,'弹药包','Ammo Pack I',4,'Ammo Pack',1,'普通','bullet,def','AMMO,DEF',1),(11,'强化弹药包','Ammo Pack II',4,'Ammo Pack',2,'优秀','bullet,def','AMMO,DEF',1),(12,'精英弹药包','Ammo Pack III',4,'Ammo Pack',3,'精良','bullet,def','AMMO,DEF',1);

INSERT INTO st_upgrade(equipment,level,material91,material92,material93,material94,material95,material96,material97,material98,material99,material100,price) VALUES
(1,0,0,0,0,0,0,0,0,0,0,0,0),(1,1,1,0,0,0,0,0,0,0,0,0,100),(1,2,2,0,0,0,0,0,0,0,0,0,200),(1,3,3,0,0,0,0,0,0,0,0,0,300),(1,4,4,0,0,0,0,0,0,0,0,0,400),(1,5,5,0,0,0,0,0,0,0,0,0,500),(1,6,6,0,0,0,1,0,0,0,0,0,600),(1,7,7,0,0,0,2,0,0,0,0,0,700),
(1,8,8,0,0,0,3,0,0,0,0,0,800),(1,9,9,0,0,0,4,0,0,0,0,0,900),(1,10,10,0,0,0,5,0,0,0,0,0,1000),(1,11,11,0,0,0,6,0,0,0,1,0,1100),(1,12,12,0,0,0,7,0,0,0,2,0,1200),(1,13,13,0,0,0,8,0,0,0,3,0,1300),(1,14,14,0,0,0,9,0,0,0,4,0,1400),(1,15,15,0,0,0,10,0,0,0,5,0,1500),
(2,0,0,0,0,0,0,0,0,0,0,0,0),(2,1,0,1,0,0,0,0,0,0,0,0,100),(2,2,0,2,0,0,0,0,0,0,0,0,200),(2,3,0,3,0,0,0,0,0,0,0,0,300),(2,4,0,4,0,0,0,0,0,0,0,0,400),(2,5,0,5,0,0,0,0,0,0,0,0,500),(2,6,0,6,0,0,0,1,0,0,0,0,600),(2,7,0,7,0,0,0,2,0,0,0,0,700),
(2,8,0,8,0,0,0,3,0,0,0,0,800),(2,9,0,9,0,0,0,4,0,0,0,0,900),(2,10,0,10,0,0,0,5,0,0,0,0,1000),(2,11,0,11,0,0,0,6,0,0,0,1,1100),(2,12,0,12,0,0,0,7,0,0,0,2,1200),(2,13,0,13,0,0,0,8,0,0,0,3,1300),(2,14,0,14,0,0,0,9,0,0,0,4,1400),(2,15,0,15,0,0,0,10,0,0,0,5,1500),
(3,0,0,0,0,0,0,0,0,0,0,0,0),(3,1,0,0,1,0,0,0,0,0,0,0,100),(3,2,0,0,2,0,0,0,0,0,0,0,200),(3,3,0,0,3,0,0,0,0,0,0,0,300),(3,4,0,0,4,0,0,0,0,0,0,0,400),(3,5,0,0,5,0,0,0,0,0,0,0,500),(3,6,0,0,6,0,0,0,1,0,0,0,600),(3,7,0,0,7,0,0,0,2,0,0,0,700),
(3,8,0,0,8,0,0,0,3,0,0,0,800),(3,9,0,0,9,0,0,0,4,0,0,0,900),(3,10,0,0,10,0,0,0,5,0,0,0,1000),(3,11,0,0,11,0,0,0,6,0,1,0,1100),(3,12,0,0,12,0,0,0,7,0,2,0,1200),(3,13,0,0,13,0,0,0,8,0,3,0,1300),(3,14,0,0,14,0,0,0,9,0,4,0,1400),(3,15,0,0,15,0,0,0,10,0,5,0,1500),
(4,0,0,0,0,0,0,0,0,0,0,0,0),(4,1,0,0,0,1,0,0,0,0,0,0,100),(4,2,0,0,0,2,0,0,0,0,0,0,200),(4,3,0,0,0,3,0,0,0,0,0,0,300),(4,4,0,0,0,4,0,0,0,0,0,0,400),(4,5,0,0,0,5,0,0,0,0,0,0,500),(4,6,0,0,0,6,0,0,0,1,0,0,600),(4,7,0,0,0,7,0,0,0,2,0,0,700),
(4,8,0,0,0,8,0,0,0,3,0,0,800),(4,9,0,0,0,9,0,0,0,4,0,0,900),(4,10,0,0,0,10,0,0,0,5,0,0,1000),(4,11,0,0,0,11,0,0,0,6,0,1,1100),(4,12,0,0,0,12,0,0,0,7,0,2,1200),(4,13,0,0,0,13,0,0,0,8,0,3,1300),(4,14,0,0,0,14,0,0,0,9,0,4,1400),(4,15,0,0,0,15,0,0,0,10,0,5,1500);

-- chapter chests: parallel lists of reward type, id and count
INSERT INTO st_chapterreward VALUES
(1,'material,expcard,coin','3,2,0','2,1,1000'),
(2,'material,expcard,coin','99,3,0','2,1,2000');

-- type parses as Enemy_Drop_Type
INSERT INTO st_enemy VALUES
(1,50,100,5,0,1.5,0.04,10,3,7,1,1,1),(2,40,120,5,0,1.5,0.05,10,3,2,1,1,1),(3,40,100,5,5,2,0.035,12,4,8,1,1,1),
(4,60,150,10,0,1.5,0.06,10,3,1.2,1,1,1),(5,50,120,8,0,2,0.035,12,4,2,1,1,1),(6,45,120,8,5,2,0.035,12,4,8,1,1,1),
(7,40,80,3,10,2,0.04,12,8,2,1,1,1),(8,55,140,10,0,2,0.03,12,4,8,1,1,1),(9,70,200,15,0,1.5,0.05,10,3,2,1,1,1),
(10,50,150,10,0,2,0.03,12,4,8,1,1,1),(11,60,160,12,0,2,0.04,14,4,5,1,1,1),(12,50,100,5,10,2,0.04,12,8,8,1,1,1),
(13,65,180,12,0,2,0.035,14,4,9,1,1,1),(14,70,200,15,0,2,0.035,14,4,10,1,1,1),(15,60,180,10,0,1.5,0.05,10,3,2,1,1,1),
(16,70,220,15,0,1.5,0.05,10,3,2,1,1,1),(17,60,200,12,5,2,0.045,12,4,8,1,1,1),(18,80,260,18,0,1.5,0.06,12,3,2,1,1,1),
(19,90,300,20,5,2,0.045,14,4,9,1,1,1);

INSERT INTO st_expcard VALUES
(1,'Exp Card I',1,50,100),(2,'Exp Card II',2,150,200),(3,'Exp Card III',3,400,400),(4,'Exp Card IV',4,1000,800);

-- dialogue of map 1 at positions 1-5 (1: start, 3, 4: win, 5: terminal; 2 is read by id through TalkingTrigger); map 2: the hostage freed at the terminal
INSERT INTO st_talking VALUES
(1,1,'1','head_LJ','林嘉恩博士','城市已经沦陷，找到幸存者。'),
(2,1,'1','head_HL','猎手','收到，马上出发。'),
(3,1,'2','head_LJ','林嘉恩博士','前方有敌人的巡逻队。'),
(4,1,'3','head_HL','猎手','弹药不多了，得省着用。'),
(5,1,'4','head_LJ','林嘉恩博士','干得好，区域已肃清。'),
(6,1,'5','head_HL','猎手','已到达撤离点，请求接应。'),
(7,2,'5','head_Manzu','人质','得救了！谢谢你。'),
(8,2,'5','head_Manzu','人质','我先撤了，外面见。');
