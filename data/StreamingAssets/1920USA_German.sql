-- Scenario database "1920USA_German": the tables, columns and row IDs of 1920USA_English (see its comments),
-- with the texts in German.

CREATE TABLE Stock (ID TEXT PRIMARY KEY, Name TEXT, ProductSg TEXT, ProductPl TEXT, IndustryID TEXT, CurrencyID TEXT, IconID TEXT, DefaultPrice REAL);
INSERT INTO Stock VALUES
 ('bo', 'Boston Rail', 'Fahrkarte', 'Fahrkarten', 'tr', 'usd', 'bo', 12),
 ('ma', 'Maple Motors', 'Auto', 'Autos', 'tr', 'usd', 'ma', 25),
 ('el', 'Electric Light', 'Glühbirne', 'Glühbirnen', 'en', 'usd', 'el', 18),
 ('oi', 'Oilfield Company', 'Fass Öl', 'Fässer Öl', 'en', 'usd', 'oi', 30),
 ('st', 'Steel Works', 'Stahlträger', 'Stahlträger', 'in', 'usd', 'st', 40);

CREATE TABLE Industry (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT);
INSERT INTO Industry VALUES
 ('tr', 'Verkehr', 'Eisenbahnen und Autos.'),
 ('en', 'Energie', 'Strom und Öl.'),
 ('in', 'Schwerindustrie', 'Stahl.');

CREATE TABLE Currency (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT, Ratio INTEGER);
INSERT INTO Currency VALUES ('usd', 'Dollar', 'US-Dollar', 1);

CREATE TABLE Pattern (ID INTEGER PRIMARY KEY, Name TEXT, Details TEXT, Type TEXT, KeyPoints TEXT);
INSERT INTO Pattern VALUES
 (1, 'Anstieg', 'Absolute', 'Positive', '0|0.5|0.3|1'),
 (2, 'Stufen hoch', 'Absolute', 'Positive', '0|0.4|0.4|0.8|1'),
 (3, 'Rutsch', 'Absolute', 'Negative', '0|-0.5|-0.3|-1'),
 (4, 'Stufen runter', 'Absolute', 'Negative', '0|-0.4|-0.4|-0.8|-1'),
 (5, 'Schwanken', 'Absolute', 'Neutral', '0|0.5|-0.5|0');

CREATE TABLE Customer (ID INTEGER PRIMARY KEY, FullName TEXT, ProfileMsg TEXT, VisualRef TEXT, InvestmentMin REAL, InvestmentMax REAL, GoalLimit REAL, GoalFee INTEGER, BonusFee INTEGER, OutcomeMsg TEXT, StockIDs TEXT);
INSERT INTO Customer VALUES
 (1, 'Herr Smith', 'Ein Bäcker, der jeden Cent spart.', 'customer1', 300, 600, 10, 15, 5, 'Großartige Arbeit!|Danke, gut gemacht.|Das ist schade.|Sie haben mein Geld verloren!', 'bo|ma'),
 (2, 'Frau Jones', 'Eine Witwe mit einem kleinen Vermögen.', 'customer2', 400, 800, 10, 20, 10, 'Wunderbar!|Sehr gut.|Nicht, was ich gehofft hatte.|Was für ein Unglück!', 'el|oi'),
 (3, 'Herr Brown', 'Ein Bauunternehmer, der Stahl mag.', 'customer3', 500, 900, 15, 25, 10, 'Hervorragend!|Gute Arbeit.|Oje.|Ich bin ruiniert!', 'st|bo');

CREATE TABLE StoryMission (ID INTEGER PRIMARY KEY, StoryID INTEGER, DurationH INTEGER, UnlockIDs TEXT, PrevMessionsIDs TEXT, CustomerID INTEGER, CustomerMsg TEXT, Investment REAL, GoalLimit REAL, GoalFee INTEGER, BonusLimit REAL, BonusFee INTEGER, OutcomeMsg TEXT, RequiredReputation INTEGER);
INSERT INTO StoryMission VALUES
 (1, 1, 8, '', '', 1, 'Ich habe etwas Geld gespart. Können Sie es vermehren?', 500, 10, 20, 5, 10, 'Großartige Arbeit!|Danke, gut gemacht.|Das ist schade.|Sie haben mein Geld verloren!', 0),
 (2, 2, 8, '', '', 2, 'Mein verstorbener Mann hat mir das hinterlassen. Bitte legen Sie es klug an.', 500, 10, 20, 5, 10, 'Wunderbar!|Sehr gut.|Nicht, was ich gehofft hatte.|Was für ein Unglück!', 0),
 (3, 3, 8, '105', '', 3, 'Schöne Stühle. Hier ist Geld für Stahl und Bahn.', 600, 15, 25, 5, 10, 'Hervorragend!|Gute Arbeit.|Oje.|Ich bin ruiniert!', 0),
 (4, 1, 8, '', '1', 1, 'Letztes Mal lief es gut. Versuchen wir es noch einmal.', 700, 15, 30, 5, 15, 'Großartige Arbeit!|Danke, gut gemacht.|Das ist schade.|Sie haben mein Geld verloren!', 0);

CREATE TABLE GenericSentenceStructure (ID INTEGER PRIMARY KEY, PartCount INTEGER, Module TEXT, Positive INTEGER, Negative INTEGER, Neutral INTEGER);
INSERT INTO GenericSentenceStructure VALUES
 (1, 2, 'Paperboy', 1, 1, 1),
 (2, 3, 'Paperboy', 1, 1, 1),
 (3, 3, 'Spy', 1, 1, 1),
 (4, 2, 'Spy', 1, 1, 1),
 (5, 3, 'Psychic', 1, 1, 1),
 (6, 3, 'Psychic', 1, 1, 1),
 (7, 2, 'GenericMission', 0, 0, 0),
 (8, 2, 'GenericMission', 0, 0, 0);

CREATE TABLE GenericSentencePart (ID INTEGER PRIMARY KEY, StructureID INTEGER, PartID INTEGER, Type TEXT, Text TEXT);
INSERT INTO GenericSentencePart VALUES
 (1, 1, 1, 'Any', '[STOCK]'),
 (2, 1, 2, 'Positive', 'erwartet steigende Kurse.'),
 (3, 1, 2, 'Negative', 'erwartet fallende Kurse.'),
 (4, 1, 2, 'Neutral', 'hält die Jahresversammlung ab.'),
 (5, 2, 1, 'Any', '[PRODUCTS]: Nachfrage'),
 (6, 2, 2, 'Positive', 'steigt'),
 (7, 2, 2, 'Negative', 'sinkt'),
 (8, 2, 2, 'Neutral', 'bleibt gleich'),
 (9, 2, 3, 'Any', 'diese Woche.'),
 (10, 2, 3, 'Any', 'in der Stadt.'),
 (11, 3, 1, 'Any', 'Eine geheime Quelle sagt,'),
 (12, 3, 2, 'Any', '[STOCK]'),
 (13, 3, 3, 'Positive', 'macht große Gewinne.'),
 (14, 3, 3, 'Negative', 'steckt in Schwierigkeiten.'),
 (15, 3, 3, 'Neutral', 'ändert nichts.'),
 (16, 4, 1, 'Any', 'Insider flüstern: [INDUSTRY]'),
 (17, 4, 2, 'Positive', 'boomt.'),
 (18, 4, 2, 'Negative', 'wird langsamer.'),
 (19, 4, 2, 'Neutral', 'ist ruhig.'),
 (20, 5, 1, 'Any', 'Die Sterne sagen,'),
 (21, 5, 2, 'Any', '[STOCK]'),
 (22, 5, 3, 'Positive', 'wird glänzen.'),
 (23, 5, 3, 'Negative', 'wird sinken.'),
 (24, 5, 3, 'Neutral', 'wird warten.'),
 (25, 6, 1, 'Any', 'Die Kristallkugel zeigt:'),
 (26, 6, 2, 'Any', '[INDUSTRY]'),
 (27, 6, 3, 'Positive', 'geht nach oben.'),
 (28, 6, 3, 'Negative', 'geht nach unten.'),
 (29, 6, 3, 'Neutral', 'steht still.'),
 (30, 7, 1, 'Any', 'Guten Tag, ich habe Geld zum Anlegen.'),
 (31, 7, 1, 'Any', 'Guten Tag, ich brauche einen Händler.'),
 (32, 7, 2, 'Any', 'Bitte vermehren Sie es.'),
 (33, 7, 2, 'Any', 'Machen Sie mir heute einen Gewinn?'),
 (34, 8, 1, 'Any', 'Meine Ersparnisse warten.'),
 (35, 8, 2, 'Any', 'Handeln Sie klug damit.'),
 (36, 8, 2, 'Any', 'Verlieren Sie sie nicht.');

CREATE TABLE OfficeFloor (ID INTEGER PRIMARY KEY, Name TEXT, Description TEXT, ReputationToUnlock INTEGER, Height INTEGER, PlayerAppellation TEXT);
INSERT INTO OfficeFloor VALUES
 (0, 'Erdgeschoss', 'Ein kleines Büro an der Straße.', 0, 100, 'Laufbursche'),
 (1, 'Etage 1', 'Ein eigener Schreibtisch.', 10, 100, 'Angestellter'),
 (2, 'Etage 2', 'Platz für einen Helfer.', 25, 100, 'Junior-Händler'),
 (3, 'Etage 3', 'Ein Blick auf die Straße.', 45, 100, 'Händler'),
 (4, 'Etage 4', 'Ein Besprechungsraum.', 70, 100, 'Senior-Händler'),
 (5, 'Etage 5', 'Eine ruhige Ecke.', 100, 100, 'Makler'),
 (6, 'Etage 6', 'Eine belebte Etage.', 135, 100, 'Senior-Makler'),
 (7, 'Etage 7', 'Überall Teppiche.', 175, 100, 'Kaufmann'),
 (8, 'Etage 8', 'Eine Etage für Experten.', 220, 100, 'Experte'),
 (9, 'Etage 9', 'Große Fenster.', 270, 100, 'Berater'),
 (10, 'Etage 10', 'Auf halbem Weg nach oben.', 325, 100, 'Manager'),
 (11, 'Etage 11', 'Ledersessel.', 385, 100, 'Direktor'),
 (12, 'Etage 12', 'Ein eigener Aufzug.', 450, 100, 'Teilhaber'),
 (13, 'Etage 13', 'Für manche ein Glück.', 520, 100, 'Bankier'),
 (14, 'Etage 14', 'Über den Wolken.', 600, 100, 'Finanzier'),
 (15, 'Etage 15', 'Fast ganz oben.', 700, 100, 'Magnat'),
 (16, 'Penthouse', 'Die Spitze des Turms.', 800, 100, 'Tycoon');

CREATE TABLE Unlock (ID INTEGER PRIMARY KEY, PrevIDs TEXT, FloorIndex INTEGER, VisualIndex INTEGER, Name TEXT, Price INTEGER, Type TEXT, Description TEXT, RepIncrease INTEGER);
INSERT INTO Unlock VALUES
 (105, '', 0, 0, 'Stühle', 0, 'Item', 'Stühle für Ihre Kunden.', 1),
 (7, '', 0, 1, 'Linke Schublade', 0, 'Item', 'Eine Schublade für Ihre Papiere.', 1),
 (8, '7', 0, 2, 'Rechte Schublade', 20, 'Item', 'Noch eine Schublade.', 2),
 (20, '', 0, 3, 'Zeitungsjunge', 0, 'Employee', 'Bringt Ihnen die Morgennachrichten.', 3),
 (21, '105', 1, 0, 'Chartbuch', 40, 'Item', 'Lehrt Sie Kerzencharts.', 2),
 (22, '', 0, 4, 'Kisten wegräumen', 10, 'Item', 'Platz zum Gehen.', 1),
 (23, '', 0, 5, 'Empfangsdame', 60, 'Employee', 'Begrüßt Ihre Kunden.', 3),
 (30, '', 1, 1, 'Analyst', 80, 'Employee', 'Zeichnet den gleitenden Durchschnitt.', 4),
 (31, '20', 3, 0, 'Spion', 120, 'Employee', 'Hört die Nachrichten vor allen anderen.', 5),
 (40, '', 1, 9, 'Händler', 30, 'Employee', 'Arbeitet für die Kunden dieser Etage.', 3),
 (41, '', 1, 3, 'Rohr reparieren', 15, 'Item', 'Kein Tropfen mehr.', 1),
 (42, '', 1, 4, 'Börsenticker', 25, 'Item', 'Die neuesten Kurse auf Papierstreifen.', 2),
 (43, '31', 4, 0, 'Hellseherin', 150, 'Employee', 'Sieht die Nachrichten, bevor sie geschehen.', 6);

CREATE TABLE TechUnlock (ID INTEGER PRIMARY KEY, UnlockID INTEGER, TechUnlockName TEXT);
INSERT INTO TechUnlock VALUES
 (0, 21, 'Kerzencharts'),
 (1, 30, 'Gleitender Durchschnitt'),
 (2, 42, 'RSI'),
 (5, 40, 'Leerverkauf'),
 (7, 20, 'Zeitungsjunge'),
 (8, 31, 'Spion'),
 (9, 43, 'Hellseherin');

CREATE TABLE UIText (ID TEXT PRIMARY KEY, Text TEXT);
INSERT INTO UIText VALUES
 ('And', 'und'),
 ('you_leveled_up_to', 'Ich bin jetzt'),
 ('title_start', 'Start'),
 ('title_login', 'Anmelden'),
 ('mission_accept', 'Annehmen'),
 ('mission_decline', 'Ablehnen'),
 ('mission_offer', 'Ich habe einen Auftrag für Sie!'),
 ('mission_declined', 'Schade. Guten Tag!'),
 ('no_missions', 'Heute keine Kunden.'),
 ('evaluation_ask', 'Nun, wie ist es gelaufen?'),
 ('ok', 'OK'),
 ('language', 'Sprache'),
 ('out_of_time', 'Die Börse hat geschlossen!'),
 ('leave_mission', 'Verlassen'),
 ('stay_in_mission', 'Bleiben'),
 ('close', 'Schließen'),
 ('shop', 'Laden'),
 ('leave_shop', 'Laden verlassen'),
 ('go_to_sleep', 'Schlafen gehen'),
 ('go_trade', 'Handeln'),
 ('go_to_office', 'Zurück ins Büro'),
 ('long_buy', 'Kaufe [A] für $ [B]'),
 ('long_sell', 'Verkaufe [A] für $ [B]'),
 ('short_sell', 'Leerverkauf [A] für $ [B]'),
 ('short_buy', 'Rückkauf [A] für $ [B]'),
 ('long_sell_all', 'Alle verkaufen'),
 ('short_buy_all', 'Alle zurückkaufen'),
 ('out_of_funds', 'Kein Geld mehr'),
 ('STOCKAQUIRED', 'Aktie gehalten'),
 ('STOCKSAQUIRED', 'Aktien gehalten'),
 ('STOCKSHORTED', 'Aktie leerverkauft'),
 ('STOCKSSHORTED', 'Aktien leerverkauft'),
 ('goal_left', 'Bis zum Ziel: [A]'),
 ('goal_reached', 'Ziel erreicht!'),
 ('option_on', 'An'),
 ('option_off', 'Aus'),
 ('newspaper', 'Zeitung'),
 ('cm_challenge', 'Herausfordern'),
 ('cm_title', 'Fordere andere Händler heraus!'),
 ('cm_register', 'Registrieren'),
 ('cm_login', 'Anmelden'),
 ('cm_next', 'Weiter'),
 ('cm_loading', 'Laden...'),
 ('cm_name_empty', 'Bitte gib einen Benutzernamen ein.'),
 ('cm_name_in_use', 'Dieser Benutzername ist vergeben.'),
 ('cm_password_empty', 'Bitte gib ein Passwort ein.'),
 ('cm_password_too_short', 'Das Passwort braucht mindestens 6 Zeichen.'),
 ('cm_email_empty', 'Bitte gib deine E-Mail ein.'),
 ('cm_email_invalid', 'Das ist keine E-Mail-Adresse.'),
 ('cm_email_in_use', 'Diese E-Mail ist vergeben.'),
 ('cm_connection_error', 'Keine Verbindung zum Server.'),
 ('cm_generic_error', 'Etwas ist schiefgegangen.'),
 ('cm_reg_done', 'Willkommen! Bestätige deine E-Mail mit dem Link, den wir dir geschickt haben.'),
 ('cm_waiting_for_email', 'Wir warten auf die Bestätigung deiner E-Mail.'),
 ('cm_resend_email', 'E-Mail erneut senden'),
 ('cm_email_resent', 'Die E-Mail wurde erneut gesendet.'),
 ('cm_email_confirmed', 'Deine E-Mail ist bestätigt!'),
 ('cm_get_coins', '25 Münzen holen'),
 ('cm_user_doesnt_exist', 'Diesen Spieler gibt es nicht.'),
 ('cm_password_wrong', 'Falsches Passwort.'),
 ('cm_locked', 'Das Konto ist gesperrt.'),
 ('cm_forgot_password', 'Passwort vergessen?'),
 ('cm_login_warning', 'Die Anmeldung ersetzt den Spielstand auf diesem Gerät.'),
 ('cm_logged_in_on_other_device', 'Du bist auf einem anderen Gerät angemeldet.');

-- tutorial
INSERT INTO UIText VALUES
 ('tutorial_next', 'Weiter'),
 ('tutorial_1', 'Willkommen in Ihrem Büro! Ich zeige Ihnen alles. Wählen Sie zuerst Ihre Sprache.'),
 ('tutorial_2', 'Es ist früh am Morgen. Die Börse öffnet um 8 Uhr; warten wir darauf.'),
 ('tutorial_3', 'Die Börse ist offen! Bevor die Kunden kommen, ein Blick ins Büro.'),
 ('tutorial_4', 'Das ist Ihr Haus. Jede neue Etage bietet Platz für mehr Kunden.'),
 ('tutorial_5', 'Kunden geben Ihnen Geld zum Handeln. Erreichen Sie ihr Ziel, zahlen sie Ihnen.'),
 ('tutorial_6', 'Mit Ihrem Lohn kaufen Sie Möbel und Personal für das Büro.'),
 ('tutorial_7', 'Zufriedene Kunden heben Ihren Ruf, und der Ruf öffnet neue Etagen.'),
 ('tutorial_8', 'Gehen wir zuerst einkaufen.'),
 ('tutorial_9', 'Klicken Sie auf den Laden.'),
 ('tutorial_10', 'Im Laden hat jede Etage ihre Theke mit Möbeln und Personal.'),
 ('tutorial_11', 'Manches ist nur schön; anderes hilft beim Handeln, wie der Zeitungsjunge mit seinen Nachrichten.'),
 ('tutorial_12', 'Sie haben noch nichts auszugeben. Kommen Sie nach den ersten Aufträgen wieder.'),
 ('tutorial_13', 'Jetzt lernen wir die Kunden kennen.'),
 ('tutorial_14', 'Verlassen Sie den Laden.'),
 ('tutorial_15', 'Da kommen die Kunden des Tages. Warten Sie, bis einer sich setzt.'),
 ('tutorial_16', 'Klicken Sie auf die Sprechblase, hören Sie das Angebot und nehmen Sie den Auftrag an.'),
 ('tutorial_17', 'Klicken Sie jetzt auf Handeln, um für Ihren Kunden zu handeln.'),
 ('tutorial_18', 'Das ist der Handelsbildschirm Ihres Kunden: das Geld zum Handeln, das Ziel und die Aktien.'),
 ('tutorial_19', 'Wählen Sie eine Aktie und kaufen Sie eine.'),
 ('tutorial_20', 'Gut gemacht! Steigt der Kurs Ihrer Aktie, verkaufen Sie sie mit Gewinn.'),
 ('tutorial_21', 'Wählen Sie eine andere Aktie, um ihre Kurslinie zu sehen.'),
 ('tutorial_22', 'Wenn die Börse um 16:00 schließt, gehen Sie zurück ins Büro.'),
 ('tutorial_23', 'Ihr Kunde möchte hören, wie es lief. Klicken Sie auf die Sprechblase.'),
 ('tutorial_24', 'Das war Ihr erster Tag! Gehen Sie schlafen, dann beginnt ein neuer Tag.');

-- partner offer
INSERT INTO UIText VALUES
 ('conversionTouchMe', 'Pssst! Unser Partner hat Arbeit für Sie.'),
 ('conversionFormTitle', 'Ihre E-Mail, Ihr Geburtstag (Jahr-Monat-Tag) und Ihr Land'),
 ('conversionContact', 'Unser Partner darf mich kontaktieren'),
 ('conversionSubmit', 'Senden'),
 ('conversionMissingField', 'Bitte füllen Sie jedes Feld aus.'),
 ('conversionBadEmail', 'Diese E-Mail-Adresse ist ungültig.'),
 ('conversionBadBirthday', 'Bitte geben Sie Ihren Geburtstag als Jahr-Monat-Tag an.'),
 ('conversionVisitWelteza', 'Besuchen Sie unseren Partner, um seine Aufträge zu sehen.'),
 ('conversionGo', 'Los'),
 ('conversionChooseMission', 'Wählen Sie einen Auftrag unseres Partners:'),
 ('conversionRewardTitle', 'Unser Partner zahlt Ihnen für einen erledigten Auftrag:'),
 ('conversionReward_coins', 'Dollar'),
 ('conversionReward_reputation', 'Ansehen');

-- battles: the stocks of a battle's market (BattleData), the battle screens' texts
INSERT INTO Stock VALUES
 ('ff', 'Farm Foods', 'Sack Mehl', 'Säcke Mehl', 'in', 'usd', 'ff', 18),
 ('go', 'Gold Ore Mines', 'Unze Gold', 'Unzen Gold', 'in', 'usd', 'go', 35),
 ('tv', 'Television Laboratories', 'Radio', 'Radios', 'en', 'usd', 'tv', 22);
INSERT INTO UIText VALUES
 ('cm_your_turn', 'Du bist dran'),
 ('cm_their_turn', 'Warten auf die anderen'),
 ('cm_invitation_sent', 'Eingeladen'),
 ('cm_their_turn_line', 'Sie sind dran'),
 ('cm_declined', 'Abgelehnt'),
 ('cm_expired', 'Abgelaufen'),
 ('cm_battle_friend', 'Gegen einen Freund antreten'),
 ('cm_battle_contact', 'Gegen einen Kontakt antreten'),
 ('cm_battle_random', 'Gegen einen zufälligen Händler antreten'),
 ('cm_random_opponent', 'Gegner finden'),
 ('cm_no_available_players', 'Gerade ist kein Spieler frei.'),
 ('cm_find_player', 'Spieler nach Name oder E-Mail suchen'),
 ('cm_player_not_found', 'Kein Spieler hat diesen Namen.'),
 ('cm_battle', 'Antreten!'),
 ('cm_email_not_found', 'Noch kein Spieler hat diese E-Mail. Zum Spiel einladen?'),
 ('cm_invite', 'Einladen'),
 ('cm_invited_by_email', 'Wir haben [*[emailaddress]*] eingeladen.'),
 ('cm_invite_contacts', 'Lade deine Kontakte ein'),
 ('cm_load_contacts', 'Kontakte laden'),
 ('cm_all_contacts_invited', 'Alle deine Kontakte sind eingeladen.'),
 ('cm_contacts_error', 'Deine Kontakte konnten nicht geladen werden.'),
 ('cm_battle_created', 'Duell erstellt!'),
 ('cm_start_battle', 'Starten'),
 ('cm_cant_start_now', 'Duelle beginnen zwischen Marktöffnung und 11:30.'),
 ('cm_enter_trading', 'Handeln'),
 ('cm_invitation_to_you', 'fordert dich zum Duell heraus!'),
 ('cm_accept', 'Annehmen'),
 ('cm_decline', 'Ablehnen'),
 ('cm_you_won', 'Du hast das Duell gewonnen!'),
 ('cm_they_won', 'Du hast das Duell verloren.'),
 ('cm_get_bet', 'Münzen holen');
