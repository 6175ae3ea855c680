-- Creates db.mdf, the program's database, in $(DataDir) (the folder of the .exe, where
-- |DataDirectory| points), with one admin account, then detaches it so that the program can
-- attach the file. Run with sqlcmd; the command is in README.md.
CREATE DATABASE db
    ON (NAME = db, FILENAME = '$(DataDir)\db.mdf')
    LOG ON (NAME = db_log, FILENAME = '$(DataDir)\db_log.ldf');
GO
USE db;
GO
CREATE TABLE books (
    id INT PRIMARY KEY,
    title NVARCHAR(200),
    author NVARCHAR(100),
    year INT,
    ganre NVARCHAR(50)
);
CREATE TABLE takenBooks (
    id INT PRIMARY KEY,
    title NVARCHAR(200),
    author NVARCHAR(100),
    year INT,
    ganre NVARCHAR(50)
);
CREATE TABLE users (
    id INT IDENTITY PRIMARY KEY,
    firstname NVARCHAR(100),
    lastname NVARCHAR(100),
    piradinomeri NVARCHAR(50),
    bookid INT
);
CREATE TABLE admin (
    username NVARCHAR(100),
    pass NVARCHAR(100),
    realName NVARCHAR(100)
);
INSERT INTO admin (username, pass, realName) VALUES (N'$(AdminUser)', N'$(AdminPass)', N'$(AdminName)');
GO
USE master;
GO
EXEC sp_detach_db 'db';
GO
