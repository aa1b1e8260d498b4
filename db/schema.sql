-- The tables and columns that the site reads. Text columns default to '', as the queries test for '' and not for NULL.

CREATE TABLE IF NOT EXISTS login9 (
    key text,
    text text,
    parent text,
    viv boolean
);

CREATE TABLE IF NOT EXISTS rekv (
    nn numeric,
    naim text
);

CREATE TABLE IF NOT EXISTS nast (
    fstream boolean
);

CREATE TABLE IF NOT EXISTS fotvx (
    dopn numeric,
    foto0 bytea,
    put text
);

CREATE TABLE IF NOT EXISTS fotis (
    dopn numeric,
    foto0 bytea,
    put text
);

CREATE TABLE IF NOT EXISTS fotvnu (
    dopn numeric,
    foto0 bytea,
    put text
);

CREATE TABLE IF NOT EXISTS vx (
    nom numeric,
    org numeric,
    ktr boolean,
    datt0 text DEFAULT '',
    dkk0 text DEFAULT '',
    nmestonah text DEFAULT '',
    nosit text DEFAULT '',
    tip text DEFAULT '',
    otpr text DEFAULT '',
    datish0 text DEFAULT '',
    pol text DEFAULT '',
    tema text DEFAULT '',
    dresol0 text DEFAULT '',
    nashin text DEFAULT '',
    nashdat0 text DEFAULT '',
    dsnk0 text DEFAULT '',
    mestonah text DEFAULT '',
    dop1 text DEFAULT '',
    dop2 text DEFAULT '',
    dop3 text DEFAULT '',
    dop4 text DEFAULT '',
    dop5 text DEFAULT '',
    dop6 text DEFAULT '',
    otmet text DEFAULT '',
    pop1 text DEFAULT '',
    pop2 text DEFAULT '',
    pop3 text DEFAULT '',
    pop4 text DEFAULT '',
    pop5 text DEFAULT ''
);

CREATE TABLE IF NOT EXISTS ish (
    nomis numeric,
    org numeric,
    kon boolean,
    datt0 text DEFAULT '',
    dsk0 text DEFAULT '',
    nmestonah text DEFAULT '',
    blank text DEFAULT '',
    nosit text DEFAULT '',
    tip text DEFAULT '',
    otprav text DEFAULT '',
    vxnom text DEFAULT '',
    pol text DEFAULT '',
    tema text DEFAULT '',
    ispol text DEFAULT '',
    dvxo0 text DEFAULT '',
    datisp0 text DEFAULT '',
    namdok text DEFAULT '',
    mestonah text DEFAULT '',
    dop1 text DEFAULT '',
    dop2 text DEFAULT '',
    dop3 text DEFAULT '',
    dop4 text DEFAULT '',
    dop5 text DEFAULT '',
    dop6 text DEFAULT '',
    nvxpol text DEFAULT '',
    dpol0 text DEFAULT '',
    doppol1 text DEFAULT '',
    doppol2 text DEFAULT '',
    doppol3 text DEFAULT '',
    doppol4 text DEFAULT '',
    pop1 text DEFAULT '',
    pop2 text DEFAULT '',
    pop3 text DEFAULT '',
    pop4 text DEFAULT '',
    pop5 text DEFAULT ''
);

CREATE TABLE IF NOT EXISTS vnu (
    nomis numeric,
    org numeric,
    kon boolean,
    datt0 text DEFAULT '',
    dsk0 text DEFAULT '',
    nmestonah text DEFAULT '',
    nosit text DEFAULT '',
    tip text DEFAULT '',
    otprav text DEFAULT '',
    vxnom text DEFAULT '',
    pol text DEFAULT '',
    tema text DEFAULT '',
    ispol text DEFAULT '',
    datisp0 text DEFAULT '',
    dapo0 text DEFAULT '',
    mestonah text DEFAULT '',
    dop1 text DEFAULT '',
    dop2 text DEFAULT '',
    dop3 text DEFAULT '',
    dop4 text DEFAULT '',
    dop5 text DEFAULT '',
    dop6 text DEFAULT '',
    poluch text DEFAULT '',
    pop1 text DEFAULT '',
    pop2 text DEFAULT '',
    pop3 text DEFAULT '',
    pop4 text DEFAULT '',
    pop5 text DEFAULT ''
);
