-- The project's password database: Lorvavex.sys <DbPass>, GLOBAL.CONFIG.PassConnectionString.
-- The users who sign in, the permissions of each system and the projects each user may open.
-- No user is shipped: the README shows the INSERT that adds one.

-- The users (CLS_USUARIO): initials, login, password, name, group and position; a new permission
-- created with UserDefault is granted to every id (018 CLS_Permission).
CREATE TABLE dbtabpass (
    ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    INICPW NVARCHAR(50) NOT NULL,
    LOGINPW NVARCHAR(50) NOT NULL,
    PASSPW NVARCHAR(50) NOT NULL,
    NOMPW NVARCHAR(100) NULL,
    GRUPOPW INT NULL,
    PUESTOPW INT NULL
);

-- The permissions of each system (CVESIST), one index (PERMISO) each (CLS_Permission).
CREATE TABLE dbPERMISOS (
    ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PERMISO INT NULL,
    DESPERMIT NVARCHAR(200) NULL,
    CVESIST INT NULL
);

-- The permissions granted to each user (cveuser, the user's ID).
CREATE TABLE dbtabpermit (
    cveuser INT NOT NULL,
    cvesist INT NOT NULL,
    permiso INT NULL
);

-- The projects each user (by initials) may open (CLS_ProjectPermit).
CREATE TABLE dbProjectPermit (
    NUM_DOC INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    INICIALES NVARCHAR(50) NOT NULL,
    PROJECTID INT NULL,
    PROJECTKEY NVARCHAR(50) NULL,
    PERMIT BIT NULL,
    NIVEL INT NULL,
    LICENSE NVARCHAR(200) NULL,
    REPLICATED BIT NULL
);
