-- Market database "MarketState": what the market simulator, the missions, the conversion feature and
-- the backend saver/loader write and read. Times are text in SessionData.dateFormat.

-- Key price points of each session's days; INSERT OR REPLACE relies on the key to replace the day's row.
CREATE TABLE Price (SessionID TEXT, StockID TEXT, Time TEXT, OpeningPrice REAL, TargetPrice REAL, Patterns TEXT, PRIMARY KEY (SessionID, StockID, Time));

-- News raised into a session's market; the key keeps a news raised again from being counted twice.
CREATE TABLE RaisedNews (SessionID TEXT, StockID TEXT, GroupID TEXT, Type TEXT, InfluenceTime TEXT, RaisedTime TEXT, DurationH REAL, Volume INTEGER, Function TEXT, PRIMARY KEY (SessionID, StockID, InfluenceTime));

CREATE TABLE SupplyDemand (StockID TEXT, Volume INTEGER, Time TEXT, Action TEXT, SessionID TEXT);

CREATE TABLE WeltezaMission (ID TEXT PRIMARY KEY, LogoURL TEXT, Title TEXT, Description TEXT, Expires TEXT);

CREATE TABLE WeltezaReward (MissionID TEXT, Type TEXT, Amount INTEGER);
