-- Schéma PostgreSQL de Minicompte : une table par entité, les colonnes que lit le service.
CREATE TABLE IF NOT EXISTS ETABLISSEMENT (
    ET_CODEETABLISSEMENT varchar(50) PRIMARY KEY,
    ET_LIBELLEETABLISSEMENT varchar(200),
    ET_EMAILETABLISSEMENT varchar(200),
    ET_TELEPHONEETABLISSEMENT varchar(50)
);

CREATE TABLE IF NOT EXISTS ANTENNE (
    AN_CODEANTENNE varchar(50) PRIMARY KEY,
    ET_CODEETABLISSEMENT varchar(50),
    AN_LIBELLEANTENNE varchar(200),
    AN_TELEPHONEANTENNE varchar(50),
    AN_EMAILANTENNE varchar(200)
);

CREATE TABLE IF NOT EXISTS AGENT (
    AG_CODEAGENT varchar(50) PRIMARY KEY,
    AN_CODEANTENNE varchar(50),
    AG_NUMEROAGENT varchar(110) GENERATED ALWAYS AS (AN_CODEANTENNE || '-' || AG_CODEAGENT) STORED,
    AG_NOMPRENOMSAGENT varchar(200),
    AG_TELEPHONEAGENT varchar(50),
    AG_EMAILAGENT varchar(200)
);

CREATE TABLE IF NOT EXISTS ABREVIATIONCOMPTE (
    AB_CODEABREVIATIONCOMPTE varchar(50) PRIMARY KEY,
    ET_CODEETABLISSEMENT varchar(50),
    AB_ABREVIATIONCOMPTE varchar(50),
    AB_ABREVIATIONCOMPTEDESCRIPTION varchar(200),
    AB_ACTIF varchar(10)
);

CREATE TABLE IF NOT EXISTS COMPTE (
    CO_CODECOMPTE varchar(50),
    CO_NUMSEQUENCE varchar(50),
    AN_CODEANTENNE varchar(50),
    AG_CODEAGENT varchar(50),
    AB_CODEABREVIATIONCOMPTE varchar(50),
    CO_INTITULECOMPTE varchar(200),
    CO_NUMEROCOMPTE varchar(220) GENERATED ALWAYS AS (AN_CODEANTENNE || '-' || AB_CODEABREVIATIONCOMPTE || '-' || CO_CODECOMPTE || '-' || CO_NUMSEQUENCE) STORED,
    CO_DATESAISIECOMPTE date,
    CO_DATECLOTURECOMPTE date,
    PRIMARY KEY (CO_CODECOMPTE, CO_NUMSEQUENCE)
);

CREATE TABLE IF NOT EXISTS MOUVEMENTS (
    AN_CODEANTENNE varchar(50),
    MO_DATEPIECE date,
    MO_NUMPIECE varchar(50),
    MO_NUMSEQUENCE varchar(50),
    CO_CODECOMPTE varchar(50),
    AG_CODEAGENT varchar(50),
    MO_DATESAISIE date,
    MO_REFERENCEPIECE varchar(100),
    MO_LIBELLE varchar(200),
    MO_MONTANTDEBIT double precision,
    MO_MONTANTCREDIT double precision,
    MO_ANNULATION varchar(10),
    PRIMARY KEY (AN_CODEANTENNE, MO_DATEPIECE, MO_NUMPIECE, MO_NUMSEQUENCE)
);

CREATE TABLE IF NOT EXISTS TYPECOMPTEUTILISATEUR (
    TU_CODETYPECOMPTEUTILISATEUR varchar(50) PRIMARY KEY,
    TU_LIBELLETYPEUTILISATEUR varchar(200)
);

CREATE TABLE IF NOT EXISTS COMPTEUTILISATEURS (
    CU_CODECOMPTEUTILISATEUR varchar(50) PRIMARY KEY,
    AN_CODEANTENNE varchar(50),
    AG_CODEAGENT varchar(50),
    TU_CODETYPECOMPTEUTILISATEUR varchar(50),
    CU_LOGIN varchar(100),
    CU_PWD varchar(200),
    CU_DATESAISIE date
);

CREATE TABLE IF NOT EXISTS TOKEN (
    TK_CODETOKEN varchar(50) PRIMARY KEY,
    TK_DUREETOKEN integer,
    AN_CODEANTENNE varchar(50),
    AG_CODEAGENT varchar(50),
    TK_TOKEN varchar(500),
    TK_DATESAISIE date,
    TK_DATECLOTURE date
);

-- Journées de travail ouvertes, par agence (antenne) et date.
CREATE TABLE IF NOT EXISTS JOURNEETRAVAIL (
    AG_CODEAGENCE varchar(50),
    JT_DATEJOURNEETRAVAIL date,
    PRIMARY KEY (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL)
);

-- Messages du versement tontine, par langue.
CREATE TABLE IF NOT EXISTS MESSAGE (
    MS_CODEMESSAGE varchar(20),
    LG_CODELANGUE varchar(5),
    MS_LIBELLEMESSAGE varchar(500),
    PRIMARY KEY (MS_CODEMESSAGE, LG_CODELANGUE)
);

INSERT INTO MESSAGE (MS_CODEMESSAGE, LG_CODELANGUE, MS_LIBELLEMESSAGE) VALUES
    ('TON0001', 'fr', 'La date de la journée est invalide (jj/mm/aaaa) !!!'),
    ('TON0001', 'en', 'The day''s date is invalid (dd/mm/yyyy) !!!'),
    ('TON0002', 'fr', 'Aucune journée de travail ouverte pour cette agence à cette date !!!'),
    ('TON0002', 'en', 'No work day is open for this agency on this date !!!'),
    ('TON0003', 'fr', 'Saisie obligatoire !!! MONTANT'),
    ('TON0003', 'en', 'Required field !!! MONTANT'),
    ('TON0004', 'fr', 'Le montant ne doit contenir que des chiffres !!!'),
    ('TON0004', 'en', 'The amount must contain digits only !!!'),
    ('TON0005', 'fr', 'Identifiant ou mot de passe incorrect !!!'),
    ('TON0005', 'en', 'Wrong login or password !!!'),
    ('TON0006', 'fr', 'Versement effectué !!!'),
    ('TON0006', 'en', 'Deposit recorded !!!')
ON CONFLICT DO NOTHING;
