-- Tables of the block model (aldenor.DGM CL_melbeVik_BLOCK over aldenor.DataBase), PostgreSQL.
-- Plainest form: the columns the SQL uses. Names stay unquoted, so BL_MODELL and bl_modell are one table.
-- Ids are given by the code (MAX(ID) + 1); t_* carry a full timestamp.
CREATE TABLE IF NOT EXISTS bl_modell (
    id integer PRIMARY KEY,
    t_einfuegung timestamp,
    t_aenderung timestamp,
    rechts double precision,
    hoch double precision,
    nn double precision,
    richtung double precision,
    einfallen double precision,
    bezeichnung text
);

CREATE TABLE IF NOT EXISTS bl_raster (
    id integer PRIMARY KEY,
    t_einfuegung timestamp,
    t_aenderung timestamp,
    modell_id integer,
    ebene integer,
    mutter_id integer,
    startindex_r integer,
    startindex_h integer,
    startindex_z integer,
    step_r double precision,
    step_h double precision,
    step_z double precision,
    anzahl_r integer,
    anzahl_h integer,
    anzahl_z integer,
    bezeichnung text
);

-- index_r/h/z count from 1
CREATE TABLE IF NOT EXISTS bl_volumen (
    modell_id integer,
    raster_id integer,
    index_r integer,
    index_h integer,
    index_z integer,
    volumen_id integer,
    volumen double precision
);

CREATE TABLE IF NOT EXISTS bl_attribut (
    modell_id integer,
    raster_id integer,
    index_r integer,
    index_h integer,
    index_z integer,
    attribute_id integer,
    wert double precision
);

-- catalogue of the attributes
CREATE TABLE IF NOT EXISTS bl_attribute (
    id integer PRIMARY KEY,
    bezeichnung text
);
