CREATE DATABASE IF NOT EXISTS Chat;
USE Chat;
CREATE TABLE IF NOT EXISTS InternalChatMessages (
    sUserId VARCHAR(50) NOT NULL,
    nTimeStamp BIGINT NOT NULL,
    sMessage TEXT NOT NULL
);
CREATE OR REPLACE PROCEDURE stp_LoadInternalChatMessages(IN pUserId VARCHAR(50))
    SELECT nTimeStamp, sMessage FROM InternalChatMessages WHERE sUserId = pUserId ORDER BY nTimeStamp;
