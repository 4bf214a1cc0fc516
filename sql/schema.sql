-- The site's local database, written for MariaDB in sql_mode=MSSQL: the tables and procedures that an
-- upload run (UploaderWSClient.ExecuteService) uses. Each data table keeps the time its row was written,
-- so that an upload sends the rows written since the last one.

CREATE TABLE IF NOT EXISTS WPT_SiteSettings (
    ID INT NULL,
    LastUploadedTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS WPT_Nodes (
    NodeID INT NOT NULL,
    NetworkID INT NOT NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_FwdChannelData (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    RawDataID INT NOT NULL,
    NetworkID INT NOT NULL,
    HopCount INT NOT NULL,
    MsgLength INT NOT NULL DEFAULT 0,
    MsgType INT NOT NULL,
    SeqNumber INT NOT NULL,
    NodeID INT NOT NULL,
    AmbTemp SMALLINT NOT NULL DEFAULT 0,
    SetTemp SMALLINT NOT NULL DEFAULT 0,
    Pressure SMALLINT NOT NULL DEFAULT 0,
    BatteryStatus SMALLINT NOT NULL DEFAULT 0,
    PrimaryPathFailed SMALLINT NOT NULL DEFAULT 0,
    NoSecondaryPath SMALLINT NOT NULL DEFAULT 0,
    ManualSetPointFlag SMALLINT NOT NULL DEFAULT 0,
    OverrideHrs SMALLINT NOT NULL DEFAULT 0,
    OverrideFlag SMALLINT NOT NULL DEFAULT 0,
    AckFlag BOOLEAN NOT NULL DEFAULT FALSE,
    RoutingInfo VARCHAR(255) NOT NULL DEFAULT '',
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_BwdChannelData (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    RawDataID INT NOT NULL,
    NodeID INT NOT NULL,
    AckFlag BOOLEAN NOT NULL DEFAULT FALSE,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_NodeCurrentSetPoint (
    NodeID INT NOT NULL,
    SetTemp SMALLINT NOT NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_NodeMonitor (
    NodeID INT NOT NULL,
    AlarmTypeID INT NOT NULL,
    AlarmValue INT NOT NULL,
    AlarmDesc VARCHAR(255) NOT NULL DEFAULT '',
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_FwdChannelRawData (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    RawData VARCHAR(1024) NOT NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_Repeaters (
    RepeaterID INT NOT NULL,
    NetworkID INT NOT NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_FCDNetworkStatus (
    NetworkID INT NOT NULL,
    Status INT NOT NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- Stores the site ID: adds the settings row, or sets the ID of the one there.
CREATE OR REPLACE PROCEDURE usp_AddSiteSettings(IN p_SiteID INT)
BEGIN
    IF EXISTS (SELECT 1 FROM WPT_SiteSettings) THEN
        UPDATE WPT_SiteSettings SET ID = p_SiteID;
    ELSE
        INSERT INTO WPT_SiteSettings (ID) VALUES (p_SiteID);
    END IF;
END //

-- Ten result sets, in the order DBComponent.GetDataForServerUpload names them. Data rows are those
-- written after LastUploadedTime (all while it is null) and up to this snapshot; LastUploadedDate
-- holds the snapshot time as text, which the caller stores as the next LastUploadedTime.
CREATE OR REPLACE PROCEDURE usp_GetDataForServerUpload()
BEGIN
    DECLARE v_Now DATETIME DEFAULT NOW();
    DECLARE v_From DATETIME DEFAULT (SELECT IFNULL(MAX(LastUploadedTime), '1000-01-01') FROM WPT_SiteSettings);

    SELECT * FROM WPT_SiteSettings;
    SELECT * FROM WPT_Nodes WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_FwdChannelData WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_BwdChannelData WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_NodeCurrentSetPoint WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_NodeMonitor WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT DATE_FORMAT(v_Now, '%Y-%m-%d %H:%i:%s') AS LastUploadedDate;
    SELECT * FROM WPT_FwdChannelRawData WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_Repeaters WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
    SELECT * FROM WPT_FCDNetworkStatus WHERE CreatedTime > v_From AND CreatedTime <= v_Now;
END //

DELIMITER ;
