-- GameMaster.db: the game's master data and progress, made from this script the first time the game opens it.
-- Column names are written as the scripts read them (DataRow keys are case-sensitive).
BEGIN;

-- 561 fields: field 1 open; HP, price, pay and attack grow 7% a field (TEXT, read as BigInteger)
CREATE TABLE enemyMasterN (id INTEGER PRIMARY KEY, SRC TEXT, HP TEXT, PRISE TEXT, PAY TEXT, ATTACK TEXT, DOWN INTEGER, OPEN INTEGER, RANK INTEGER);
WITH RECURSIVE f(i, g) AS (SELECT 1, 1.0 UNION ALL SELECT i + 1, g * 1.07 FROM f WHERE i < 561)
INSERT INTO enemyMasterN SELECT i, 'mon_' || ((i - 1) % 289 + 1) || '.png',
	CAST(CAST(30 * g AS INTEGER) AS TEXT), CAST(CAST((i > 1) * 100 * g AS INTEGER) AS TEXT),
	CAST(CAST(10 * g AS INTEGER) AS TEXT), CAST(CAST(2 * g AS INTEGER) AS TEXT), 0, i = 1, 1 + (i - 1) / 10 FROM f;

-- 63 heroes; hero 1 is recruited (Lv 1), the others wait at Lv 0. Weapon..Helm hold the equipped item's id
CREATE TABLE Hero_master (id INTEGER PRIMARY KEY, Lv INTEGER, Exp INTEGER, Atk INTEGER, Def INTEGER, Sch INTEGER, Rank INTEGER, heroName TEXT,
	Weapon INTEGER, Armor INTEGER, Shield INTEGER, Globe INTEGER, Shoes INTEGER, Accesory INTEGER, Helm INTEGER);
WITH RECURSIVE h(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM h WHERE i < 63)
INSERT INTO Hero_master SELECT i, i = 1, 10 * i, 10 + 3 * i, 10 + 2 * i, 5 + i, 2 + (i - 1) / 16, '勇者' || i, 0, 0, 0, 0, 0, 0, 0 FROM h;
CREATE TABLE Hero AS SELECT * FROM Hero_master;

-- chance (out of 10) that a level raises each stat
CREATE TABLE HeroLvUp (id INTEGER PRIMARY KEY, atk INTEGER, def INTEGER, sch INTEGER);
INSERT INTO HeroLvUp SELECT id, 3 + id % 5, 2 + id % 4, 1 + id % 3 FROM Hero_master;

-- the main party 0 and four more
CREATE TABLE Party (id INTEGER PRIMARY KEY, name TEXT, p1 INTEGER, p2 INTEGER, p3 INTEGER, p4 INTEGER, p5 INTEGER);
INSERT INTO Party VALUES (0, '', 0, 0, 0, 0, 0), (1, '', 0, 0, 0, 0, 0), (2, '', 0, 0, 0, 0, 0), (3, '', 0, 0, 0, 0, 0), (4, '', 0, 0, 0, 0, 0);

CREATE TABLE Quest (id INTEGER PRIMARY KEY, Name TEXT, Time TEXT, Go INTEGER, GoParty INTEGER, Return TEXT, Rank INTEGER);
INSERT INTO Quest VALUES
	(1, '薬草あつめ', '00:03:00', 0, 0, '', 0), (2, 'スライム退治', '00:05:00', 0, 0, '', 1),
	(3, '森の見回り', '00:10:00', 0, 0, '', 2), (4, '洞窟の探検', '00:17:00', 0, 0, '', 3),
	(5, '盗賊のアジト', '00:25:00', 0, 0, '', 4), (6, '湖の主', '00:40:00', 0, 0, '', 5),
	(7, '古代の遺跡', '01:00:00', 0, 0, '', 6), (8, '砂漠の横断', '01:30:00', 0, 0, '', 7),
	(9, '火山の調査', '02:10:00', 0, 0, '', 8), (10, '氷の城', '03:00:00', 0, 0, '', 9),
	(11, '魔物の巣', '03:50:00', 0, 0, '', 10), (12, '天空の塔', '04:50:00', 0, 0, '', 11),
	(13, '竜の谷', '06:00:00', 0, 0, '', 12), (14, '魔王軍の砦', '12:00:00', 0, 0, '', 13),
	(15, '世界の果て', '24:00:00', 0, 0, '', 14);

-- 1-4 heroes joined, 11-17 every item of a type found, 37-42 hero levels
CREATE TABLE achievement (id INTEGER PRIMARY KEY, get INTEGER);
INSERT INTO achievement VALUES (1, 0), (2, 0), (3, 0), (4, 0), (11, 0), (12, 0), (13, 0), (14, 0), (15, 0), (16, 0), (17, 0),
	(37, 0), (38, 0), (39, 0), (40, 0), (41, 0), (42, 0);

-- 1-48 accessory skills, 49 attack up (global), 50 special attack (each hero), 51 auto move, 52 dimension door
CREATE TABLE skill (id INTEGER PRIMARY KEY, name TEXT, num INTEGER, desc TEXT, prise INTEGER, max INTEGER);
WITH RECURSIVE s(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM s WHERE i < 48)
INSERT INTO skill SELECT i, 'スキル' || i, i, '装飾品のスキル' || i, 100 * i, 20 FROM s;
INSERT INTO skill VALUES (49, '攻撃力アップ', 1, '攻撃のダメージ+1%', 100, 99), (50, '必殺技', 1, '必殺技の確率+2%', 200, 50),
	(51, '自動前進', 1, '勇者が自動で前進する', 5000, 1), (52, '次元の扉', 1, '次の次元へ進める', 100000, 1);

-- hid 0: the global skills; each hero has its special attack
CREATE TABLE hero_skill (id INTEGER PRIMARY KEY, hid INTEGER, sid INTEGER, lv INTEGER);
INSERT INTO hero_skill VALUES (1, 0, 49, 0), (2, 0, 51, 0), (3, 0, 52, 0);
INSERT INTO hero_skill SELECT 3 + id, id, 50, 1 FROM Hero_master;

-- items owned: type 1 helm, 2 armor, 3 shield, 4 shoes, 5 globe, 6 accesory, 7 weapon; equip = the wearer's hero id
CREATE TABLE item (id INTEGER PRIMARY KEY, type INTEGER, typeid INTEGER, lv INTEGER, plus INTEGER, skillid INTEGER, skilllv INTEGER, equip INTEGER);

-- three items of every type at every rank 0 to 10
CREATE TABLE wtype (id INTEGER PRIMARY KEY, typename TEXT);
INSERT INTO wtype VALUES (1, '剣'), (2, '槍'), (3, '斧');
CREATE TABLE weapon (id INTEGER PRIMARY KEY, src TEXT, name TEXT, attack INTEGER, rank INTEGER, wtype INTEGER, Get INTEGER);
WITH RECURSIVE w(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM w WHERE i < 33)
INSERT INTO weapon SELECT i, 'weapon_' || i || '.png', '剣' || i, 5 + 10 * ((i - 1) / 3) + 2 * (i % 3), (i - 1) / 3, 1 + i % 3, 0 FROM w;
CREATE TABLE helm (id INTEGER PRIMARY KEY, src TEXT, name TEXT, defence INTEGER, rank INTEGER, Get INTEGER);
WITH RECURSIVE w(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM w WHERE i < 33)
INSERT INTO helm SELECT i, 'helm_' || i || '.png', '兜' || i, 3 + 6 * ((i - 1) / 3) + i % 3, (i - 1) / 3, 0 FROM w;
CREATE TABLE armor AS SELECT id, replace(src, 'helm', 'armor') AS src, replace(name, '兜', '鎧') AS name, defence + 2 AS defence, rank, Get FROM helm;
CREATE TABLE shield AS SELECT id, replace(src, 'helm', 'shield') AS src, replace(name, '兜', '盾') AS name, defence + 1 AS defence, rank, Get FROM helm;
CREATE TABLE shoes AS SELECT id, replace(src, 'helm', 'shoes') AS src, replace(name, '兜', '靴') AS name, defence, rank, Get FROM helm;
CREATE TABLE globe AS SELECT id, replace(src, 'helm', 'globe') AS src, replace(name, '兜', '小手') AS name, defence, rank, Get FROM helm;
CREATE TABLE accesory AS SELECT id, replace(src, 'helm', 'accesory') AS src, replace(name, '兜', '指輪') AS name, 0 AS defence, rank, Get FROM helm;

CREATE TABLE guild_Name_master (id INTEGER PRIMARY KEY, name TEXT);
INSERT INTO guild_Name_master VALUES (1, '王国騎士団'), (2, '魔導士の塔'), (3, '盗賊ギルド'), (4, '聖堂教会'), (5, '傭兵団'), (6, '狩人の森'), (7, '竜の一族');
-- heroes 1, 8, 15, ... share guild 1
CREATE TABLE guild_hero_master (id INTEGER PRIMARY KEY, guildid INTEGER);
INSERT INTO guild_hero_master SELECT id, 1 + (id - 1) % 7 FROM Hero_master;

COMMIT;
