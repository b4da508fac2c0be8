-- Database "TestSQLite" of the developer test TestSQLite: one table it reads and inserts into.
CREATE TABLE Test (ID INTEGER PRIMARY KEY, Name TEXT, Date TEXT);
INSERT INTO Test VALUES
(1, 'A', '2010-01-01 09:00:00'),
(2, 'B', '2010-01-02 09:00:00'),
(3, 'C', '2010-01-03 09:00:00');
