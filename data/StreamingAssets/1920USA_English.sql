-- Scenario database "1920USA_English": the tables and columns the code reads, with plain placeholder rows.

-- Stocks (StockTableData). IconID names the sprite Resources/StockIcons/<IconID>.
CREATE TABLE Stock (ID TEXT PRIMARY KEY, Name TEXT, ProductSg TEXT, ProductPl TEXT, IndustryID TEXT, CurrencyID TEXT, IconID TEXT, DefaultPrice REAL);
INSERT INTO Stock VALUES
 ('bo', 'Boston Rail', 'train ticket', 'train tickets', 'tr', 'usd', 'bo', 12),
 ('ma', 'Maple Motors', 'car', 'cars', 'tr', 'usd', 'ma', 25),
 ('el', 'Electric Light', 'light bulb', 'light bulbs', 'en', 'usd', 'el', 18),
 ('oi', 'Oilfield Company', 'barrel of oil', 'barrels of oil', 'en', 'usd', 'oi', 30),
 ('st', 'Steel Works', 'steel beam', 'steel beams', 'in', 'usd', 'st', 40);

CREATE TABLE Industry (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT);
INSERT INTO Industry VALUES
 ('tr', 'transport', 'Railways and motor cars.'),
 ('en', 'energy', 'Electricity and oil.'),
 ('in', 'heavy industry', 'Steel.');

CREATE TABLE Currency (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT, Ratio INTEGER);
INSERT INTO Currency VALUES ('usd', 'Dollar', 'US dollar', 1);

-- Price patterns of the market simulator (BasicInfluencer). KeyPoints: '|'-separated multiples of the
-- pattern's influence; at least one Neutral pattern keeps the pattern draw from coming back empty.
CREATE TABLE Pattern (ID INTEGER PRIMARY KEY, Name TEXT, Details TEXT, Type TEXT, KeyPoints TEXT);
INSERT INTO Pattern VALUES
 (1, 'Climb', 'Absolute', 'Positive', '0|0.5|0.3|1'),
 (2, 'Steps up', 'Absolute', 'Positive', '0|0.4|0.4|0.8|1'),
 (3, 'Slide', 'Absolute', 'Negative', '0|-0.5|-0.3|-1'),
 (4, 'Steps down', 'Absolute', 'Negative', '0|-0.4|-0.4|-0.8|-1'),
 (5, 'Wobble', 'Absolute', 'Neutral', '0|0.5|-0.5|0');

-- Customers (CustomerTableData). InvestmentMin/Max and GoalLimit are percentages, the fees dollars.
-- OutcomeMsg: bonus win | win | failure | total failure. StockIDs: '|'-separated Stock IDs.
CREATE TABLE Customer (ID INTEGER PRIMARY KEY, FullName TEXT, ProfileMsg TEXT, VisualRef TEXT, InvestmentMin REAL, InvestmentMax REAL, GoalLimit REAL, GoalFee INTEGER, BonusFee INTEGER, OutcomeMsg TEXT, StockIDs TEXT);
INSERT INTO Customer VALUES
 (1, 'Mr. Smith', 'A baker who saves every cent.', 'customer1', 300, 600, 10, 15, 5, 'Splendid work!|Thank you, well done.|That is a pity.|You lost my money!', 'bo|ma'),
 (2, 'Mrs. Jones', 'A widow with a small fortune.', 'customer2', 400, 800, 10, 20, 10, 'Marvellous!|Very good.|Not what I hoped.|What a disaster!', 'el|oi'),
 (3, 'Mr. Brown', 'A builder who likes steel.', 'customer3', 500, 900, 15, 25, 10, 'Outstanding!|Good job.|Oh dear.|I am ruined!', 'st|bo');

-- Story missions (StoryMissionTableData). Investment, GoalLimit and BonusLimit are percentages.
-- UnlockIDs and PrevMessionsIDs are '|'-separated, empty when nothing is required.
CREATE TABLE StoryMission (ID INTEGER PRIMARY KEY, StoryID INTEGER, DurationH INTEGER, UnlockIDs TEXT, PrevMessionsIDs TEXT, CustomerID INTEGER, CustomerMsg TEXT, Investment REAL, GoalLimit REAL, GoalFee INTEGER, BonusLimit REAL, BonusFee INTEGER, OutcomeMsg TEXT, RequiredReputation INTEGER);
INSERT INTO StoryMission VALUES
 (1, 1, 8, '', '', 1, 'I have saved some money. Can you make it grow?', 500, 10, 20, 5, 10, 'Splendid work!|Thank you, well done.|That is a pity.|You lost my money!', 0),
 (2, 2, 8, '', '', 2, 'My late husband left me this. Please invest it wisely.', 500, 10, 20, 5, 10, 'Marvellous!|Very good.|Not what I hoped.|What a disaster!', 0),
 (3, 3, 8, '105', '', 3, 'Nice chairs. Here is money for steel and rail.', 600, 15, 25, 5, 10, 'Outstanding!|Good job.|Oh dear.|I am ruined!', 0),
 (4, 1, 8, '', '1', 1, 'You did well last time. Let us try again.', 700, 15, 30, 5, 15, 'Splendid work!|Thank you, well done.|That is a pity.|You lost my money!', 0);

-- Sentences of the procedural news and generic missions.
-- GenericSentenceStructure: Module is a NewsSourceType name (Paperboy, Spy, Psychic) for a news
-- headline, or 'GenericMission' for a customer's message; Positive/Negative/Neutral (1/0) tell which
-- news types the structure can express (0 for missions).
-- GenericSentencePart: the parts of a structure; PartID 1..PartCount gives the order, several rows with
-- the same PartID are alternatives. Type is the news type the part fits (Positive, Negative, Neutral)
-- or 'Any'. A sentence is its chosen parts' Text joined by single spaces. Placeholders in news texts:
-- [STOCK] the stock's Name, [PRODUCTS] its ProductPl, [INDUSTRY] the Name of its Industry.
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
 (2, 1, 2, 'Positive', 'shares are expected to rise.'),
 (3, 1, 2, 'Negative', 'shares are expected to fall.'),
 (4, 1, 2, 'Neutral', 'holds its yearly meeting.'),
 (5, 2, 1, 'Any', 'Demand for [PRODUCTS]'),
 (6, 2, 2, 'Positive', 'grows'),
 (7, 2, 2, 'Negative', 'drops'),
 (8, 2, 2, 'Neutral', 'stays the same'),
 (9, 2, 3, 'Any', 'this week.'),
 (10, 2, 3, 'Any', 'in the city.'),
 (11, 3, 1, 'Any', 'A secret source says'),
 (12, 3, 2, 'Any', '[STOCK]'),
 (13, 3, 3, 'Positive', 'will report big profits.'),
 (14, 3, 3, 'Negative', 'is in trouble.'),
 (15, 3, 3, 'Neutral', 'changes nothing.'),
 (16, 4, 1, 'Any', 'Insiders whisper that [INDUSTRY]'),
 (17, 4, 2, 'Positive', 'is booming.'),
 (18, 4, 2, 'Negative', 'is slowing down.'),
 (19, 4, 2, 'Neutral', 'is quiet.'),
 (20, 5, 1, 'Any', 'The stars say'),
 (21, 5, 2, 'Any', '[STOCK]'),
 (22, 5, 3, 'Positive', 'will shine.'),
 (23, 5, 3, 'Negative', 'will sink.'),
 (24, 5, 3, 'Neutral', 'will wait.'),
 (25, 6, 1, 'Any', 'The crystal ball shows'),
 (26, 6, 2, 'Any', '[INDUSTRY]'),
 (27, 6, 3, 'Positive', 'going up.'),
 (28, 6, 3, 'Negative', 'going down.'),
 (29, 6, 3, 'Neutral', 'standing still.'),
 (30, 7, 1, 'Any', 'Hello, I have some money to invest.'),
 (31, 7, 1, 'Any', 'Good day, I need a trader.'),
 (32, 7, 2, 'Any', 'Please make it grow.'),
 (33, 7, 2, 'Any', 'Can you make me a profit today?'),
 (34, 8, 1, 'Any', 'My savings are waiting.'),
 (35, 8, 2, 'Any', 'Trade them wisely.'),
 (36, 8, 2, 'Any', 'Do not lose them.');

-- Office floors 0..16 (OfficeFloorTableData); ID is the level.
CREATE TABLE OfficeFloor (ID INTEGER PRIMARY KEY, Name TEXT, Description TEXT, ReputationToUnlock INTEGER, Height INTEGER, PlayerAppellation TEXT);
INSERT INTO OfficeFloor VALUES
 (0, 'Ground floor', 'A small office by the street.', 0, 100, 'Errand boy'),
 (1, 'Floor 1', 'A desk of your own.', 10, 100, 'Clerk'),
 (2, 'Floor 2', 'Room for a helper.', 25, 100, 'Junior trader'),
 (3, 'Floor 3', 'A view of the street.', 45, 100, 'Trader'),
 (4, 'Floor 4', 'A meeting room.', 70, 100, 'Senior trader'),
 (5, 'Floor 5', 'A quiet corner.', 100, 100, 'Broker'),
 (6, 'Floor 6', 'A busy floor.', 135, 100, 'Senior broker'),
 (7, 'Floor 7', 'Carpets everywhere.', 175, 100, 'Dealer'),
 (8, 'Floor 8', 'A floor for experts.', 220, 100, 'Expert'),
 (9, 'Floor 9', 'Big windows.', 270, 100, 'Adviser'),
 (10, 'Floor 10', 'Halfway to the top.', 325, 100, 'Manager'),
 (11, 'Floor 11', 'Leather chairs.', 385, 100, 'Director'),
 (12, 'Floor 12', 'A private lift.', 450, 100, 'Partner'),
 (13, 'Floor 13', 'Lucky for some.', 520, 100, 'Banker'),
 (14, 'Floor 14', 'Above the clouds.', 600, 100, 'Financier'),
 (15, 'Floor 15', 'Nearly the top.', 700, 100, 'Magnate'),
 (16, 'Penthouse', 'The top of the tower.', 800, 100, 'Tycoon');

-- Unlockables (UnlockTableData); 105 and 7 are every new player's. Type: Item, Floor or Employee.
-- FloorIndex is the floor's level, VisualIndex the AUnlockable.Index of the scene object(s) it sets (9: the floor's trader).
CREATE TABLE Unlock (ID INTEGER PRIMARY KEY, PrevIDs TEXT, FloorIndex INTEGER, VisualIndex INTEGER, Name TEXT, Price INTEGER, Type TEXT, Description TEXT, RepIncrease INTEGER);
INSERT INTO Unlock VALUES
 (105, '', 0, 0, 'Chairs', 0, 'Item', 'Chairs for your customers.', 1),
 (7, '', 0, 1, 'Left drawer', 0, 'Item', 'A drawer for your papers.', 1),
 (8, '7', 0, 2, 'Right drawer', 20, 'Item', 'Another drawer.', 2),
 (20, '', 0, 3, 'Paperboy', 0, 'Employee', 'Brings you the morning news.', 3),
 (21, '105', 1, 0, 'Chart book', 40, 'Item', 'Teaches you candlestick charts.', 2),
 (22, '', 0, 4, 'Clear the boxes', 10, 'Item', 'Room to walk.', 1),
 (23, '', 0, 5, 'Receptionist', 60, 'Employee', 'Greets your customers.', 3),
 (30, '', 1, 1, 'Analyst', 80, 'Employee', 'Draws the moving average.', 4),
 (31, '20', 3, 0, 'Spy', 120, 'Employee', 'Hears the news before others.', 5),
 (40, '', 1, 9, 'Trader', 30, 'Employee', 'Works for the customers of this floor.', 3),
 (41, '', 1, 3, 'Mend the pipe', 15, 'Item', 'No more dripping.', 1),
 (42, '', 1, 4, 'Ticker', 25, 'Item', 'The latest prices on tape.', 2),
 (43, '31', 4, 0, 'Psychic', 150, 'Employee', 'Sees the news before it happens.', 6);

-- Tech unlocks (TechUnlockTableData): ID is the TechUnlockType position, UnlockID the Unlock that grants it.
CREATE TABLE TechUnlock (ID INTEGER PRIMARY KEY, UnlockID INTEGER, TechUnlockName TEXT);
INSERT INTO TechUnlock VALUES
 (0, 21, 'Candlesticks'),
 (1, 30, 'Moving average'),
 (2, 42, 'RSI'),
 (5, 40, 'Shorting'),
 (7, 20, 'Paperboy'),
 (8, 31, 'Spy'),
 (9, 43, 'Psychic');

-- UI texts (UITextContainer): the keys the code and the scene's UITextElements name.
CREATE TABLE UIText (ID TEXT PRIMARY KEY, Text TEXT);
INSERT INTO UIText VALUES
 ('And', 'and'),
 ('you_leveled_up_to', 'I was promoted to'),
 ('title_start', 'Start'),
 ('title_login', 'Log in'),
 ('mission_accept', 'Accept'),
 ('mission_decline', 'Decline'),
 ('mission_offer', 'I have a job for you!'),
 ('mission_declined', 'What a pity. Good day!'),
 ('no_missions', 'No customers today.'),
 ('evaluation_ask', 'Well, how did it go?'),
 ('ok', 'OK'),
 ('language', 'Language'),
 ('out_of_time', 'The market has closed!'),
 ('leave_mission', 'Leave'),
 ('stay_in_mission', 'Stay'),
 ('close', 'Close'),
 ('shop', 'Shop'),
 ('leave_shop', 'Leave shop'),
 ('go_to_sleep', 'Go to sleep'),
 ('go_trade', 'Trade'),
 ('go_to_office', 'Back to the office'),
 ('long_buy', 'Buy [A] for $ [B]'),
 ('long_sell', 'Sell [A] for $ [B]'),
 ('short_sell', 'Short [A] for $ [B]'),
 ('short_buy', 'Buy back [A] for $ [B]'),
 ('long_sell_all', 'Sell all'),
 ('short_buy_all', 'Buy back all'),
 ('out_of_funds', 'Out of funds'),
 ('STOCKAQUIRED', 'share held'),
 ('STOCKSAQUIRED', 'shares held'),
 ('STOCKSHORTED', 'share shorted'),
 ('STOCKSSHORTED', 'shares shorted'),
 ('goal_left', 'To the goal: [A]'),
 ('goal_reached', 'Goal reached!'),
 ('option_on', 'On'),
 ('option_off', 'Off'),
 ('newspaper', 'Newspaper'),
 ('cm_challenge', 'Challenge'),
 ('cm_title', 'Challenge other traders!'),
 ('cm_register', 'Register'),
 ('cm_login', 'Log in'),
 ('cm_next', 'Next'),
 ('cm_loading', 'Loading...'),
 ('cm_name_empty', 'Please enter a user name.'),
 ('cm_name_in_use', 'This user name is taken.'),
 ('cm_password_empty', 'Please enter a password.'),
 ('cm_password_too_short', 'The password needs at least 6 characters.'),
 ('cm_email_empty', 'Please enter your e-mail.'),
 ('cm_email_invalid', 'This is not an e-mail address.'),
 ('cm_email_in_use', 'This e-mail is taken.'),
 ('cm_connection_error', 'No connection to the server.'),
 ('cm_generic_error', 'Something went wrong.'),
 ('cm_reg_done', 'Welcome! Confirm your e-mail with the link we sent you.'),
 ('cm_waiting_for_email', 'Waiting for your e-mail confirmation.'),
 ('cm_resend_email', 'Send the e-mail again'),
 ('cm_email_resent', 'The e-mail was sent again.'),
 ('cm_email_confirmed', 'Your e-mail is confirmed!'),
 ('cm_get_coins', 'Get 25 coins'),
 ('cm_user_doesnt_exist', 'No such player.'),
 ('cm_password_wrong', 'Wrong password.'),
 ('cm_locked', 'The account is locked.'),
 ('cm_forgot_password', 'Forgot password?'),
 ('cm_login_warning', 'Logging in replaces the progress on this device.'),
 ('cm_logged_in_on_other_device', 'You are logged in on another device.');

-- tutorial
INSERT INTO UIText VALUES
 ('tutorial_next', 'Next'),
 ('tutorial_1', 'Welcome to your office! I will show you around. First pick your language.'),
 ('tutorial_2', 'It is early morning. The market opens at 8 o''clock; let us wait for it.'),
 ('tutorial_3', 'The market is open! Before the customers come, a look at the office.'),
 ('tutorial_4', 'This is your building. Each floor you earn makes room for more customers.'),
 ('tutorial_5', 'Customers give you money to trade with. Reach their goal and they pay you.'),
 ('tutorial_6', 'With your pay you buy furniture and staff for the office.'),
 ('tutorial_7', 'Happy customers raise your reputation, and reputation opens new floors.'),
 ('tutorial_8', 'Let us go shopping first.'),
 ('tutorial_9', 'Click the shop button.'),
 ('tutorial_10', 'In the shop every floor has its counter of furniture and staff.'),
 ('tutorial_11', 'Some things only look nice; others help you trade, like the paperboy and his news.'),
 ('tutorial_12', 'You have nothing to spend yet. Come back after your first jobs.'),
 ('tutorial_13', 'Now let us meet the customers.'),
 ('tutorial_14', 'Leave the shop.'),
 ('tutorial_15', 'Here come today''s customers. Wait until one sits down.'),
 ('tutorial_16', 'Click the speech bubble to hear the offer, then accept the job.'),
 ('tutorial_17', 'Now click Trade to trade for your customer.'),
 ('tutorial_18', 'This is your customer''s trading screen: the money to trade with, the goal and the stocks.'),
 ('tutorial_19', 'Pick a stock and buy a share.'),
 ('tutorial_20', 'Well done! When the price of your share rises, sell it at a profit.'),
 ('tutorial_21', 'Select another stock to see its price line.'),
 ('tutorial_22', 'When the market closes at 16:00, go back to the office.'),
 ('tutorial_23', 'Your customer wants to hear how it went. Click the speech bubble.'),
 ('tutorial_24', 'That was your first day! Go to sleep, and a new day begins.');

-- partner offer
INSERT INTO UIText VALUES
 ('conversionTouchMe', 'Psst! Our partner has work for you.'),
 ('conversionFormTitle', 'Your e-mail, birthday (year-month-day) and country'),
 ('conversionContact', 'Our partner may contact me'),
 ('conversionSubmit', 'Send'),
 ('conversionMissingField', 'Please fill in every field.'),
 ('conversionBadEmail', 'That e-mail address is not valid.'),
 ('conversionBadBirthday', 'Please give your birthday as year-month-day.'),
 ('conversionVisitWelteza', 'Visit our partner to see its missions.'),
 ('conversionGo', 'Go'),
 ('conversionChooseMission', 'Pick a mission from our partner:'),
 ('conversionRewardTitle', 'Our partner pays you for a finished mission:'),
 ('conversionReward_coins', 'dollars'),
 ('conversionReward_reputation', 'reputation');

-- battles: the stocks of a battle's market (BattleData), the battle screens' texts
INSERT INTO Stock VALUES
 ('ff', 'Farm Foods', 'sack of flour', 'sacks of flour', 'in', 'usd', 'ff', 18),
 ('go', 'Gold Ore Mines', 'ounce of gold', 'ounces of gold', 'in', 'usd', 'go', 35),
 ('tv', 'Television Laboratories', 'radio set', 'radio sets', 'en', 'usd', 'tv', 22);
INSERT INTO UIText VALUES
 ('cm_your_turn', 'Your turn'),
 ('cm_their_turn', 'Waiting for the others'),
 ('cm_invitation_sent', 'Invited'),
 ('cm_their_turn_line', 'Their turn'),
 ('cm_declined', 'Declined'),
 ('cm_expired', 'Expired'),
 ('cm_battle_friend', 'Battle a friend'),
 ('cm_battle_contact', 'Battle a contact'),
 ('cm_battle_random', 'Battle a random trader'),
 ('cm_random_opponent', 'Find an opponent'),
 ('cm_no_available_players', 'No player is free for a battle now.'),
 ('cm_find_player', 'Find a player by user name or e-mail'),
 ('cm_player_not_found', 'No player has this name.'),
 ('cm_battle', 'Battle!'),
 ('cm_email_not_found', 'No player has this e-mail yet. Invite them to the game?'),
 ('cm_invite', 'Invite'),
 ('cm_invited_by_email', 'We sent an invitation to [*[emailaddress]*].'),
 ('cm_invite_contacts', 'Invite your contacts'),
 ('cm_load_contacts', 'Load contacts'),
 ('cm_all_contacts_invited', 'All your contacts are invited.'),
 ('cm_contacts_error', 'Your contacts could not be loaded.'),
 ('cm_battle_created', 'Battle created!'),
 ('cm_start_battle', 'Start'),
 ('cm_cant_start_now', 'Battles start between the market open and 11:30.'),
 ('cm_enter_trading', 'Trade'),
 ('cm_invitation_to_you', 'invites you to a battle!'),
 ('cm_accept', 'Accept'),
 ('cm_decline', 'Decline'),
 ('cm_you_won', 'You won the battle!'),
 ('cm_they_won', 'You lost the battle.'),
 ('cm_get_bet', 'Get your coins');
