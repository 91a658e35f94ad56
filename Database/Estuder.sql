-- The project's Estuder database: Lorvavex.sys <DbEstuder>, GLOBAL.CONFIG.EstuderConnectionString.
-- The suite's menu, its ribbon, the client's configuration and the log of what users do. Each
-- module's install fills the menu and the ribbon.

-- The menu's nodes (CLS_MENU).
CREATE TABLE DBNIVMEN00 (
    ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDPADRE00 INT NOT NULL,
    CLAVES00 NVARCHAR(100) NULL,
    OPCION00 NVARCHAR(255) NULL,
    DESCRI00 NVARCHAR(400) NULL,
    PROGRAMCODE00 NVARCHAR(50) NULL,
    UNIQUENAME00 NVARCHAR(100) NULL
);

-- What each menu option runs (IDPADRE01, the node): its type, file and parameters.
CREATE TABLE DBDBFILE01 (
    ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDPADRE01 INT NOT NULL,
    TIPO01 INT NULL,
    ARCHIVO01 NVARCHAR(500) NULL,
    DESCCT01 NVARCHAR(255) NULL,
    DESCLG01 NVARCHAR(400) NULL,
    PARAM01 NVARCHAR(500) NULL,
    IMAGEN01 VARBINARY(MAX) NULL,
    URLDOCUMENTATION NVARCHAR(500) NULL,
    PROGRAMCODE NVARCHAR(50) NULL,
    CLAVE01 NVARCHAR(100) NULL
);

-- The ribbon's pages (ItemType 0), groups (1) and items (2, MenuOptionId the menu node).
CREATE TABLE DBRIBBONCONFIGURATION (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ParentId INT NOT NULL,
    Description NVARCHAR(255) NULL,
    ItemType INT NOT NULL,
    [Order] INT NULL,
    ProgramCode NVARCHAR(50) NULL,
    MenuOptionId INT NULL
);

-- The client's configuration: one row (CLS_ClientConfiguration).
CREATE TABLE DBCONFIGURATION (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BackupDirectory NVARCHAR(500) NULL,
    SmtpServer NVARCHAR(255) NULL,
    SmtpPort INT NULL,
    SmtpLogin NVARCHAR(255) NULL,
    SmtpPass NVARCHAR(255) NULL,
    SmtpSSL BIT NULL,
    AdministratorEmail NVARCHAR(255) NULL,
    MonitoreoUSR BIT NULL,
    BackgroundImage NVARCHAR(500) NULL
);

-- The log of what users do (CLS_Bitacora).
CREATE TABLE dbBITACORA (
    ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FHABITA DATETIME NOT NULL,
    TIPOBITA INT NOT NULL,
    DESCBITA NVARCHAR(MAX) NULL,
    USRNAMEBITA NVARCHAR(100) NULL,
    MODUBITA NVARCHAR(100) NULL,
    FORMBITA NVARCHAR(100) NULL,
    ELEMBITA INT NULL,
    NOMELEMBITA NVARCHAR(255) NULL,
    REPOBITA NVARCHAR(255) NULL
);
