-- dynamicdb: the player's save (playerinfo and dy_* tables), the seed of a new player; bools as 'True'/'False'.
CREATE TABLE playerinfo(id INTEGER PRIMARY KEY, coin INTEGER, diamond INTEGER, weaponpiece INTEGER, character INTEGER, lastLoginDay INTEGER, signDay INTEGER, isSignUped REAL, music REAL, sound REAL, gameguidestep INTEGER, uiguidestep INTEGER, dailypurchase REAL, firstdoublepurchase REAL, resolution TEXT);
CREATE TABLE dy_role(id INTEGER PRIMARY KEY, st_id INTEGER, unlock REAL, level INTEGER, exp INTEGER, hp INTEGER, def REAL, evd REAL, bullet INTEGER, fightpoint INTEGER, primarygun_id INTEGER, assistantgun_id INTEGER, equipment1 INTEGER, equipment2 INTEGER, equipment3 INTEGER, equipment4 INTEGER, equipment5 INTEGER, equipment6 INTEGER);
CREATE TABLE dy_gun(id INTEGER PRIMARY KEY, stgun_id INTEGER, level INTEGER, exp INTEGER);
CREATE TABLE dy_map(id INTEGER PRIMARY KEY, star INTEGER);
CREATE TABLE dy_material(id INTEGER PRIMARY KEY, num INTEGER, st_id INTEGER);
CREATE TABLE dy_purchase(id INTEGER PRIMARY KEY, count INTEGER, price INTEGER, gun_id INTEGER);
CREATE TABLE dy_chapterreward(id INTEGER PRIMARY KEY, gain REAL);
CREATE TABLE dy_expcard(id INTEGER PRIMARY KEY, st_id INTEGER, count INTEGER);
CREATE TABLE dy_talking(id INTEGER PRIMARY KEY, st_id INTEGER, shown REAL);
CREATE TABLE dy_bullet(id INTEGER PRIMARY KEY, count INTEGER);

INSERT INTO playerinfo VALUES(1,5000,100,0,1,0,0,'False','True','True',0,0,'True','True','midium');
-- guns and equipment levels are read from role 1; dy_gun ids are what the gun slots hold
INSERT INTO dy_role VALUES
(1,1,'True',1,0,1000,20,5,0,100,1,2,0,0,0,0,0,0),(2,2,'False',1,0,900,15,5,0,100,0,0,0,0,0,0,0,0),
(3,3,'False',1,0,1200,25,3,0,100,0,0,0,0,0,0,0,0),(4,4,'False',1,0,800,15,10,0,100,0,0,0,0,0,0,0,0),
(5,5,'False',1,0,1000,20,5,0,100,0,0,0,0,0,0,0,0),(6,6,'False',1,0,1100,25,5,0,100,0,0,0,0,0,0,0,0);
INSERT INTO dy_gun VALUES(1,1,1,0),(2,2,1,0);
-- map 1 is open; winning a map inserts the next one
INSERT INTO dy_map VALUES(1,0);
INSERT INTO dy_material VALUES(1,2,1),(2,2,4),(3,2,7),(4,2,10),(5,3,91);
-- shop: diamond packs, then gun packs
INSERT INTO dy_purchase VALUES(1,60,6,0),(2,300,30,0),(3,980,98,0),(4,1980,198,0),(5,1,30,10),(6,1,68,12);
INSERT INTO dy_chapterreward VALUES(1,'False'),(2,'False');
INSERT INTO dy_expcard VALUES(1,1,5),(2,3,1);
-- one row per gun id, as the game looks ammo up by gun id
INSERT INTO dy_bullet VALUES(1,100),(2,100),(3,100),(4,100),(5,100),(6,100),(7,100),(8,100),(9,100),(10,100),(11,100),(12,100);
