-- Tables and columns of the hotel database that the parts' SQL uses (MariaDB, plainest types).

-- 020 TorsaLin
CREATE TABLE IF NOT EXISTS NazwaObiektu (NazwaObiektuID INT PRIMARY KEY, Nazwa VARCHAR(200), Ulica VARCHAR(200), KodPocztowy VARCHAR(20), Miejscowosc VARCHAR(100), Telefon VARCHAR(50), Email VARCHAR(100), WWW VARCHAR(100), Countrie VARCHAR(10));
CREATE TABLE IF NOT EXISTS const_opis (nazwa VARCHAR(100) PRIMARY KEY, opis VARCHAR(255));
CREATE TABLE IF NOT EXISTS countries (value CHAR(10) PRIMARY KEY, text VARCHAR(100));
CREATE TABLE IF NOT EXISTS Users (UserID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100));

-- 002 ArrivalDeparturesReport
CREATE TABLE IF NOT EXISTS Pokoje (PokojID INT AUTO_INCREMENT PRIMARY KEY, Symbol VARCHAR(20), hotel_id INT DEFAULT 1);
CREATE TABLE IF NOT EXISTS Rezerwacje (RezerwacjaID INT AUTO_INCREMENT PRIMARY KEY, DataOd DATETIME, DataDo DATETIME, PokojID INT, Osob INT DEFAULT 0, Dzieci1 INT DEFAULT 0, Dzieci2 INT DEFAULT 0, Dzieci3 INT DEFAULT 0);
CREATE TABLE IF NOT EXISTS prop_columns (prop_id INT AUTO_INCREMENT PRIMARY KEY, tabela INT, nazwa VARCHAR(100));

-- 009 HousekeepingReport, 010 HousekeepingReport1, 011 HousekeepingReport2, 042 CleaningChart
-- (cleaning_days and reports_config are created by 009 and 042 themselves when missing)
ALTER TABLE Pokoje ADD COLUMN IF NOT EXISTS Pietro INT, ADD COLUMN IF NOT EXISTS czystosc TINYINT UNSIGNED DEFAULT 0, ADD COLUMN IF NOT EXISTS Active TINYINT(1) DEFAULT 1;
ALTER TABLE Rezerwacje ADD COLUMN IF NOT EXISTS status_id INT DEFAULT 0;

-- 040 CashRegister, 041 CashRegister
CREATE TABLE IF NOT EXISTS Klienci (KlientID INT AUTO_INCREMENT PRIMARY KEY, Nazwisko VARCHAR(200));
CREATE TABLE IF NOT EXISTS dok_kasowe (dks_id INT AUTO_INCREMENT PRIMARY KEY, dks_hotel_id INT, dks_typ INT, dks_nr VARCHAR(50), dks_nrpelny VARCHAR(50), dks_dataplat DATETIME, dks_user_id INT, dks_klient_id INT, dks_tytul VARCHAR(255), dks_kwota DECIMAL(18,2), dks_saldo DECIMAL(18,2), dks_dodok_id INT);
CREATE TABLE IF NOT EXISTS dok_dokument (dok_id INT AUTO_INCREMENT PRIMARY KEY, dok_dodok_id INT, dok_typ INT, dok_datasprz DATETIME, dok_active TINYINT(1) DEFAULT 1, dok_user_id INT, dok_platnosc1_id INT, dok_platnosc2_id INT, dok_wbrutto1 DECIMAL(18,2), dok_wbrutto2 DECIMAL(18,2));
