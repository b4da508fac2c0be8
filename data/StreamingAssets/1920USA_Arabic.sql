-- Scenario database "1920USA_Arabic": the tables, columns and row IDs of 1920USA_English (see its comments),
-- with the texts in Arabic (logical order; the game reshapes them with ArabicFixer when it shows them).

CREATE TABLE Stock (ID TEXT PRIMARY KEY, Name TEXT, ProductSg TEXT, ProductPl TEXT, IndustryID TEXT, CurrencyID TEXT, IconID TEXT, DefaultPrice REAL);
INSERT INTO Stock VALUES
 ('bo', 'بوسطن ريل', 'تذكرة قطار', 'تذاكر القطار', 'tr', 'usd', 'bo', 12),
 ('ma', 'مابل موتورز', 'سيارة', 'السيارات', 'tr', 'usd', 'ma', 25),
 ('el', 'إلكتريك لايت', 'مصباح كهربائي', 'المصابيح الكهربائية', 'en', 'usd', 'el', 18),
 ('oi', 'شركة حقول النفط', 'برميل نفط', 'براميل النفط', 'en', 'usd', 'oi', 30),
 ('st', 'مصانع الصلب', 'عارضة صلب', 'عوارض الصلب', 'in', 'usd', 'st', 40);

CREATE TABLE Industry (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT);
INSERT INTO Industry VALUES
 ('tr', 'النقل', 'السكك الحديدية والسيارات.'),
 ('en', 'الطاقة', 'الكهرباء والنفط.'),
 ('in', 'الصناعة الثقيلة', 'الصلب.');

CREATE TABLE Currency (ID TEXT PRIMARY KEY, Name TEXT, Details TEXT, Ratio INTEGER);
INSERT INTO Currency VALUES ('usd', 'دولار', 'الدولار الأمريكي', 1);

CREATE TABLE Pattern (ID INTEGER PRIMARY KEY, Name TEXT, Details TEXT, Type TEXT, KeyPoints TEXT);
INSERT INTO Pattern VALUES
 (1, 'صعود', 'Absolute', 'Positive', '0|0.5|0.3|1'),
 (2, 'درجات صاعدة', 'Absolute', 'Positive', '0|0.4|0.4|0.8|1'),
 (3, 'انزلاق', 'Absolute', 'Negative', '0|-0.5|-0.3|-1'),
 (4, 'درجات هابطة', 'Absolute', 'Negative', '0|-0.4|-0.4|-0.8|-1'),
 (5, 'تذبذب', 'Absolute', 'Neutral', '0|0.5|-0.5|0');

CREATE TABLE Customer (ID INTEGER PRIMARY KEY, FullName TEXT, ProfileMsg TEXT, VisualRef TEXT, InvestmentMin REAL, InvestmentMax REAL, GoalLimit REAL, GoalFee INTEGER, BonusFee INTEGER, OutcomeMsg TEXT, StockIDs TEXT);
INSERT INTO Customer VALUES
 (1, 'السيد سميث', 'خباز يوفر كل سنت.', 'customer1', 300, 600, 10, 15, 5, 'عمل رائع!|شكرا، أحسنت.|هذا مؤسف.|لقد خسرت مالي!', 'bo|ma'),
 (2, 'السيدة جونز', 'أرملة لديها ثروة صغيرة.', 'customer2', 400, 800, 10, 20, 10, 'مدهش!|جيد جدا.|ليس ما تمنيته.|يا لها من كارثة!', 'el|oi'),
 (3, 'السيد براون', 'بناء يحب الصلب.', 'customer3', 500, 900, 15, 25, 10, 'ممتاز!|عمل جيد.|يا للأسف.|لقد أفلست!', 'st|bo');

CREATE TABLE StoryMission (ID INTEGER PRIMARY KEY, StoryID INTEGER, DurationH INTEGER, UnlockIDs TEXT, PrevMessionsIDs TEXT, CustomerID INTEGER, CustomerMsg TEXT, Investment REAL, GoalLimit REAL, GoalFee INTEGER, BonusLimit REAL, BonusFee INTEGER, OutcomeMsg TEXT, RequiredReputation INTEGER);
INSERT INTO StoryMission VALUES
 (1, 1, 8, '', '', 1, 'ادخرت بعض المال. هل يمكنك أن تنميه؟', 500, 10, 20, 5, 10, 'عمل رائع!|شكرا، أحسنت.|هذا مؤسف.|لقد خسرت مالي!', 0),
 (2, 2, 8, '', '', 2, 'ترك لي زوجي الراحل هذا المال. أرجو أن تستثمره بحكمة.', 500, 10, 20, 5, 10, 'مدهش!|جيد جدا.|ليس ما تمنيته.|يا لها من كارثة!', 0),
 (3, 3, 8, '105', '', 3, 'كراسي جميلة. هذا مال للصلب والسكك الحديدية.', 600, 15, 25, 5, 10, 'ممتاز!|عمل جيد.|يا للأسف.|لقد أفلست!', 0),
 (4, 1, 8, '', '1', 1, 'أحسنت في المرة الماضية. لنحاول مرة أخرى.', 700, 15, 30, 5, 15, 'عمل رائع!|شكرا، أحسنت.|هذا مؤسف.|لقد خسرت مالي!', 0);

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
 (2, 1, 2, 'Positive', 'تتوقع ارتفاع أسهمها.'),
 (3, 1, 2, 'Negative', 'تتوقع هبوط أسهمها.'),
 (4, 1, 2, 'Neutral', 'تعقد اجتماعها السنوي.'),
 (5, 2, 1, 'Any', 'الطلب على [PRODUCTS]'),
 (6, 2, 2, 'Positive', 'يزداد'),
 (7, 2, 2, 'Negative', 'ينخفض'),
 (8, 2, 2, 'Neutral', 'يبقى كما هو'),
 (9, 2, 3, 'Any', 'هذا الأسبوع.'),
 (10, 2, 3, 'Any', 'في المدينة.'),
 (11, 3, 1, 'Any', 'يقول مصدر سري إن'),
 (12, 3, 2, 'Any', '[STOCK]'),
 (13, 3, 3, 'Positive', 'ستعلن أرباحا كبيرة.'),
 (14, 3, 3, 'Negative', 'في ورطة.'),
 (15, 3, 3, 'Neutral', 'لن تغير شيئا.'),
 (16, 4, 1, 'Any', 'يهمس المطلعون بأن [INDUSTRY]'),
 (17, 4, 2, 'Positive', 'في ازدهار.'),
 (18, 4, 2, 'Negative', 'في تباطؤ.'),
 (19, 4, 2, 'Neutral', 'في هدوء.'),
 (20, 5, 1, 'Any', 'تقول النجوم إن'),
 (21, 5, 2, 'Any', '[STOCK]'),
 (22, 5, 3, 'Positive', 'ستتألق.'),
 (23, 5, 3, 'Negative', 'ستغرق.'),
 (24, 5, 3, 'Neutral', 'ستنتظر.'),
 (25, 6, 1, 'Any', 'تظهر الكرة البلورية أن'),
 (26, 6, 2, 'Any', '[INDUSTRY]'),
 (27, 6, 3, 'Positive', 'في صعود.'),
 (28, 6, 3, 'Negative', 'في هبوط.'),
 (29, 6, 3, 'Neutral', 'في ثبات.'),
 (30, 7, 1, 'Any', 'مرحبا، لدي بعض المال لأستثمره.'),
 (31, 7, 1, 'Any', 'يوما سعيدا، أحتاج إلى متداول.'),
 (32, 7, 2, 'Any', 'أرجو أن تنميه.'),
 (33, 7, 2, 'Any', 'هل تحقق لي ربحا اليوم؟'),
 (34, 8, 1, 'Any', 'مدخراتي تنتظر.'),
 (35, 8, 2, 'Any', 'تاجر بها بحكمة.'),
 (36, 8, 2, 'Any', 'لا تخسرها.');

CREATE TABLE OfficeFloor (ID INTEGER PRIMARY KEY, Name TEXT, Description TEXT, ReputationToUnlock INTEGER, Height INTEGER, PlayerAppellation TEXT);
INSERT INTO OfficeFloor VALUES
 (0, 'الطابق الأرضي', 'مكتب صغير على الشارع.', 0, 100, 'صبي المهمات'),
 (1, 'الطابق 1', 'مكتب خاص بك.', 10, 100, 'كاتب'),
 (2, 'الطابق 2', 'مكان لمساعد.', 25, 100, 'متداول مبتدئ'),
 (3, 'الطابق 3', 'إطلالة على الشارع.', 45, 100, 'متداول'),
 (4, 'الطابق 4', 'غرفة اجتماعات.', 70, 100, 'متداول أول'),
 (5, 'الطابق 5', 'ركن هادئ.', 100, 100, 'سمسار'),
 (6, 'الطابق 6', 'طابق مزدحم.', 135, 100, 'سمسار أول'),
 (7, 'الطابق 7', 'سجاد في كل مكان.', 175, 100, 'تاجر'),
 (8, 'الطابق 8', 'طابق للخبراء.', 220, 100, 'خبير'),
 (9, 'الطابق 9', 'نوافذ كبيرة.', 270, 100, 'مستشار'),
 (10, 'الطابق 10', 'في منتصف الطريق إلى القمة.', 325, 100, 'مدير'),
 (11, 'الطابق 11', 'كراسي جلدية.', 385, 100, 'مدير عام'),
 (12, 'الطابق 12', 'مصعد خاص.', 450, 100, 'شريك'),
 (13, 'الطابق 13', 'محظوظ للبعض.', 520, 100, 'مصرفي'),
 (14, 'الطابق 14', 'فوق السحاب.', 600, 100, 'ممول'),
 (15, 'الطابق 15', 'قرب القمة.', 700, 100, 'قطب'),
 (16, 'الجناح العلوي', 'قمة البرج.', 800, 100, 'إمبراطور المال');

CREATE TABLE Unlock (ID INTEGER PRIMARY KEY, PrevIDs TEXT, FloorIndex INTEGER, VisualIndex INTEGER, Name TEXT, Price INTEGER, Type TEXT, Description TEXT, RepIncrease INTEGER);
INSERT INTO Unlock VALUES
 (105, '', 0, 0, 'كراسي', 0, 'Item', 'كراسي لزبائنك.', 1),
 (7, '', 0, 1, 'الدرج الأيسر', 0, 'Item', 'درج لأوراقك.', 1),
 (8, '7', 0, 2, 'الدرج الأيمن', 20, 'Item', 'درج آخر.', 2),
 (20, '', 0, 3, 'بائع الصحف', 0, 'Employee', 'يحضر لك أخبار الصباح.', 3),
 (21, '105', 1, 0, 'كتاب الرسوم البيانية', 40, 'Item', 'يعلمك رسوم الشموع.', 2),
 (22, '', 0, 4, 'إزالة الصناديق', 10, 'Item', 'مساحة للمشي.', 1),
 (23, '', 0, 5, 'موظفة الاستقبال', 60, 'Employee', 'تستقبل زبائنك.', 3),
 (30, '', 1, 1, 'محلل', 80, 'Employee', 'يرسم المتوسط المتحرك.', 4),
 (31, '20', 3, 0, 'جاسوس', 120, 'Employee', 'يسمع الأخبار قبل الآخرين.', 5),
 (40, '', 1, 9, 'متداول', 30, 'Employee', 'يعمل لزبائن هذا الطابق.', 3),
 (41, '', 1, 3, 'إصلاح الأنبوب', 15, 'Item', 'لا مزيد من التنقيط.', 1),
 (42, '', 1, 4, 'شريط الأسعار', 25, 'Item', 'أحدث الأسعار على شريط.', 2),
 (43, '31', 4, 0, 'عرافة', 150, 'Employee', 'ترى الأخبار قبل أن تحدث.', 6);

CREATE TABLE TechUnlock (ID INTEGER PRIMARY KEY, UnlockID INTEGER, TechUnlockName TEXT);
INSERT INTO TechUnlock VALUES
 (0, 21, 'الشموع اليابانية'),
 (1, 30, 'المتوسط المتحرك'),
 (2, 42, 'مؤشر القوة النسبية'),
 (5, 40, 'البيع على المكشوف'),
 (7, 20, 'بائع الصحف'),
 (8, 31, 'جاسوس'),
 (9, 43, 'عرافة');

CREATE TABLE UIText (ID TEXT PRIMARY KEY, Text TEXT);
INSERT INTO UIText VALUES
 ('And', 'و'),
 ('you_leveled_up_to', 'تمت ترقيتي إلى'),
 ('title_start', 'ابدأ'),
 ('title_login', 'تسجيل الدخول'),
 ('mission_accept', 'قبول'),
 ('mission_decline', 'رفض'),
 ('mission_offer', 'لدي عمل لك!'),
 ('mission_declined', 'يا للأسف. يوما سعيدا!'),
 ('no_missions', 'لا زبائن اليوم.'),
 ('evaluation_ask', 'حسنا، كيف جرى الأمر؟'),
 ('ok', 'حسنا'),
 ('language', 'اللغة'),
 ('out_of_time', 'أغلقت السوق!'),
 ('leave_mission', 'مغادرة'),
 ('stay_in_mission', 'البقاء'),
 ('close', 'إغلاق'),
 ('shop', 'المتجر'),
 ('leave_shop', 'مغادرة المتجر'),
 ('go_to_sleep', 'اذهب للنوم'),
 ('go_trade', 'تداول'),
 ('go_to_office', 'العودة إلى المكتب'),
 ('long_buy', 'اشتر [A] مقابل $ [B]'),
 ('long_sell', 'بع [A] مقابل $ [B]'),
 ('short_sell', 'بع على المكشوف [A] مقابل $ [B]'),
 ('short_buy', 'أعد شراء [A] مقابل $ [B]'),
 ('long_sell_all', 'بع الكل'),
 ('short_buy_all', 'أعد شراء الكل'),
 ('out_of_funds', 'لا يكفي المال'),
 ('STOCKAQUIRED', 'سهم مملوك'),
 ('STOCKSAQUIRED', 'أسهم مملوكة'),
 ('STOCKSHORTED', 'سهم مباع على المكشوف'),
 ('STOCKSSHORTED', 'أسهم مباعة على المكشوف'),
 ('goal_left', 'المتبقي للهدف: [A]'),
 ('goal_reached', 'تم بلوغ الهدف!'),
 ('option_on', 'تشغيل'),
 ('option_off', 'إيقاف'),
 ('newspaper', 'الصحيفة'),
 ('cm_challenge', 'تحدى'),
 ('cm_title', 'تحدى التجار الآخرين!'),
 ('cm_register', 'التسجيل'),
 ('cm_login', 'تسجيل الدخول'),
 ('cm_next', 'التالي'),
 ('cm_loading', 'جار التحميل...'),
 ('cm_name_empty', 'الرجاء إدخال اسم المستخدم.'),
 ('cm_name_in_use', 'اسم المستخدم هذا مأخوذ.'),
 ('cm_password_empty', 'الرجاء إدخال كلمة المرور.'),
 ('cm_password_too_short', 'كلمة المرور تحتاج إلى 6 أحرف على الأقل.'),
 ('cm_email_empty', 'الرجاء إدخال بريدك الإلكتروني.'),
 ('cm_email_invalid', 'هذا ليس عنوان بريد إلكتروني.'),
 ('cm_email_in_use', 'هذا البريد الإلكتروني مأخوذ.'),
 ('cm_connection_error', 'لا يوجد اتصال بالخادم.'),
 ('cm_generic_error', 'حدث خطأ ما.'),
 ('cm_reg_done', 'مرحبا! أكد بريدك الإلكتروني بالرابط الذي أرسلناه إليك.'),
 ('cm_waiting_for_email', 'في انتظار تأكيد بريدك الإلكتروني.'),
 ('cm_resend_email', 'أرسل البريد مرة أخرى'),
 ('cm_email_resent', 'تم إرسال البريد مرة أخرى.'),
 ('cm_email_confirmed', 'تم تأكيد بريدك الإلكتروني!'),
 ('cm_get_coins', 'احصل على 25 عملة'),
 ('cm_user_doesnt_exist', 'لا يوجد لاعب بهذا الاسم.'),
 ('cm_password_wrong', 'كلمة المرور خاطئة.'),
 ('cm_locked', 'الحساب مقفل.'),
 ('cm_forgot_password', 'نسيت كلمة المرور؟'),
 ('cm_login_warning', 'تسجيل الدخول يستبدل التقدم على هذا الجهاز.'),
 ('cm_logged_in_on_other_device', 'أنت مسجل الدخول على جهاز آخر.');

-- tutorial
INSERT INTO UIText VALUES
 ('tutorial_next', 'التالي'),
 ('tutorial_1', 'مرحبا بك في مكتبك! سأريك كل شيء. اختر لغتك أولا.'),
 ('tutorial_2', 'إنه الصباح الباكر. يفتح السوق في الساعة 8، فلننتظره.'),
 ('tutorial_3', 'السوق مفتوح! قبل أن يأتي الزبائن، نظرة على المكتب.'),
 ('tutorial_4', 'هذا مبناك. كل طابق جديد يتسع لزبائن أكثر.'),
 ('tutorial_5', 'يعطيك الزبائن مالا للتداول. إذا بلغت هدفهم دفعوا لك.'),
 ('tutorial_6', 'بأجرك تشتري أثاثا وموظفين للمكتب.'),
 ('tutorial_7', 'الزبائن الراضون يرفعون سمعتك، والسمعة تفتح طوابق جديدة.'),
 ('tutorial_8', 'لنذهب إلى التسوق أولا.'),
 ('tutorial_9', 'انقر على زر المتجر.'),
 ('tutorial_10', 'في المتجر لكل طابق ركن من الأثاث والموظفين.'),
 ('tutorial_11', 'بعض الأشياء جميلة فقط، وبعضها يساعدك في التداول، مثل بائع الصحف وأخباره.'),
 ('tutorial_12', 'ليس لديك ما تنفقه بعد. عد بعد أعمالك الأولى.'),
 ('tutorial_13', 'والآن لنتعرف على الزبائن.'),
 ('tutorial_14', 'غادر المتجر.'),
 ('tutorial_15', 'ها هم زبائن اليوم. انتظر حتى يجلس أحدهم.'),
 ('tutorial_16', 'انقر على فقاعة الكلام لتسمع العرض، ثم اقبل العمل.'),
 ('tutorial_17', 'انقر الآن على تداول لتتداول لزبونك.'),
 ('tutorial_18', 'هذه شاشة تداول زبونك: المال للتداول والهدف والأسهم.'),
 ('tutorial_19', 'اختر سهما واشتر واحدا.'),
 ('tutorial_20', 'أحسنت! عندما يرتفع سعر سهمك، بعه بربح.'),
 ('tutorial_21', 'اختر سهما آخر لترى خط سعره.'),
 ('tutorial_22', 'عندما يغلق السوق في الساعة 16:00، عد إلى المكتب.'),
 ('tutorial_23', 'يريد زبونك أن يسمع كيف جرى الأمر. انقر على فقاعة الكلام.'),
 ('tutorial_24', 'كان هذا يومك الأول! اذهب إلى النوم، فيبدأ يوم جديد.');

-- partner offer
INSERT INTO UIText VALUES
 ('conversionTouchMe', 'لدى شريكنا عمل لك.'),
 ('conversionFormTitle', 'بريدك الإلكتروني وتاريخ ميلادك (سنة-شهر-يوم) وبلدك'),
 ('conversionContact', 'يمكن لشريكنا التواصل معي'),
 ('conversionSubmit', 'إرسال'),
 ('conversionMissingField', 'يرجى ملء كل الحقول.'),
 ('conversionBadEmail', 'عنوان البريد الإلكتروني غير صالح.'),
 ('conversionBadBirthday', 'يرجى كتابة تاريخ ميلادك بصيغة سنة-شهر-يوم.'),
 ('conversionVisitWelteza', 'زر شريكنا لترى مهامه.'),
 ('conversionGo', 'اذهب'),
 ('conversionChooseMission', 'اختر مهمة من شريكنا:'),
 ('conversionRewardTitle', 'يدفع لك شريكنا مقابل مهمة منجزة:'),
 ('conversionReward_coins', 'دولار'),
 ('conversionReward_reputation', 'سمعة');

-- battles: the stocks of a battle's market (BattleData), the battle screens' texts
INSERT INTO Stock VALUES
 ('ff', 'Farm Foods', 'كيس طحين', 'أكياس طحين', 'in', 'usd', 'ff', 18),
 ('go', 'Gold Ore Mines', 'أونصة ذهب', 'أونصات ذهب', 'in', 'usd', 'go', 35),
 ('tv', 'Television Laboratories', 'جهاز راديو', 'أجهزة راديو', 'en', 'usd', 'tv', 22);
INSERT INTO UIText VALUES
 ('cm_your_turn', 'دورك'),
 ('cm_their_turn', 'في انتظار الآخرين'),
 ('cm_invitation_sent', 'تمت الدعوة'),
 ('cm_their_turn_line', 'دورهم'),
 ('cm_declined', 'مرفوض'),
 ('cm_expired', 'منتهي'),
 ('cm_battle_friend', 'نافس صديقا'),
 ('cm_battle_contact', 'نافس جهة اتصال'),
 ('cm_battle_random', 'نافس تاجرا عشوائيا'),
 ('cm_random_opponent', 'ابحث عن منافس'),
 ('cm_no_available_players', 'لا يوجد لاعب متاح الآن.'),
 ('cm_find_player', 'ابحث عن لاعب بالاسم أو البريد الإلكتروني'),
 ('cm_player_not_found', 'لا يوجد لاعب بهذا الاسم.'),
 ('cm_battle', 'نافس!'),
 ('cm_email_not_found', 'لا يوجد لاعب بهذا البريد بعد. هل تدعوه إلى اللعبة؟'),
 ('cm_invite', 'ادع'),
 ('cm_invited_by_email', 'أرسلنا دعوة إلى [*[emailaddress]*].'),
 ('cm_invite_contacts', 'ادع جهات اتصالك'),
 ('cm_load_contacts', 'حمّل جهات الاتصال'),
 ('cm_all_contacts_invited', 'تمت دعوة جميع جهات اتصالك.'),
 ('cm_contacts_error', 'تعذر تحميل جهات اتصالك.'),
 ('cm_battle_created', 'تم إنشاء المنافسة!'),
 ('cm_start_battle', 'ابدأ'),
 ('cm_cant_start_now', 'تبدأ المنافسات بين افتتاح السوق و11:30.'),
 ('cm_enter_trading', 'تداول'),
 ('cm_invitation_to_you', 'يدعوك إلى منافسة!'),
 ('cm_accept', 'اقبل'),
 ('cm_decline', 'ارفض'),
 ('cm_you_won', 'لقد فزت في المنافسة!'),
 ('cm_they_won', 'لقد خسرت المنافسة.'),
 ('cm_get_bet', 'احصل على عملاتك');
