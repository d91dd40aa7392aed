-- The asset database for PostgreSQL, loaded into a fresh database. Record status: 0 new, 1 staged, 2 in production.
CREATE TABLE machine (machine_id serial PRIMARY KEY, machine_name text NOT NULL UNIQUE, is_active bool NOT NULL DEFAULT true,
  is_src_ad bool NOT NULL DEFAULT false, is_src_sccm bool NOT NULL DEFAULT false, is_src_manual bool NOT NULL DEFAULT false,
  last_logon_timestamp timestamp);
CREATE TABLE upload_version (upload_version serial PRIMARY KEY, src text NOT NULL, create_timestamp timestamp NOT NULL DEFAULT now());
CREATE TABLE tbl_ad_stage (data_id serial PRIMARY KEY, machine_id int, upload_version int, record_status_id int NOT NULL DEFAULT 0,
  create_timestamp timestamp DEFAULT now(), modify_timestamp timestamp DEFAULT now(), machine_name text, distinguished_name text,
  dns_hostname text, operating_system text, operating_system_version text, operating_system_service_pack text,
  when_created timestamp, pwd_last_set timestamp, last_logon_timestamp timestamp);
CREATE TABLE tbl_manual_stage (data_id serial PRIMARY KEY, machine_id int, upload_version int, record_status_id int NOT NULL DEFAULT 0,
  create_timestamp timestamp NOT NULL, modify_timestamp timestamp NOT NULL, is_machine_active bool NOT NULL, machine_name text,
  machine_serial text, domain text, location text, ip_address text, disk_serial text, last_logon_user text, last_logon_date timestamp,
  model text, memory text, processor text, operating_system text);
-- Stand-in for the six directory sources that the AD populate steps read; ad_no tells which one.
CREATE TABLE ad_directory (ad_no int NOT NULL, machine_name text, distinguished_name text, dns_hostname text, operating_system text,
  operating_system_version text, operating_system_service_pack text, when_created timestamp, pwd_last_set timestamp,
  last_logon_timestamp timestamp);
CREATE TABLE sccm_stage (data_id serial PRIMARY KEY, machine_id int, upload_version int, record_status_id int NOT NULL DEFAULT 0,
  create_timestamp timestamp DEFAULT now(), modify_timestamp timestamp DEFAULT now(), machine_name text NOT NULL);
CREATE TABLE sccm_stage_computer_system (last_logon_timestamp timestamp, model text) INHERITS (sccm_stage);
CREATE TABLE sccm_stage_disk (device_id text, availability int, size int) INHERITS (sccm_stage);
CREATE TABLE sccm_stage_software_product (product_name text, product_version text) INHERITS (sccm_stage);
CREATE TABLE machine_disk (machine_id int NOT NULL REFERENCES machine, device_id text, availability int, size int);
CREATE TABLE machine_software_product (machine_id int NOT NULL REFERENCES machine, product_name text NOT NULL, product_version text);

CREATE VIEW vw_active_machine AS SELECT machine_id, machine_name, is_active, is_src_ad, is_src_sccm, last_logon_timestamp,
  extract(day FROM localtimestamp - last_logon_timestamp)::int AS age_in_days FROM machine WHERE is_active;
CREATE VIEW vw_last_import AS SELECT src, max(create_timestamp) AS last_import_time FROM upload_version GROUP BY src;
CREATE VIEW vw_machine_software_product AS SELECT machine_id, machine_name, product_name, product_version
  FROM machine JOIN machine_software_product USING (machine_id);
CREATE VIEW vw_manual_machine AS SELECT machine_id, machine_name FROM machine WHERE is_src_manual;
CREATE VIEW vw_storage_utilization AS SELECT machine_id, machine_name, sum(availability)::int AS availability, sum(size)::int AS size
  FROM machine JOIN machine_disk USING (machine_id) GROUP BY machine_id, machine_name;

-- Stand-in for the SCCM site database: one small table per extract.
CREATE SCHEMA sccm;
CREATE TABLE sccm.system (resource_id int, machine_name text, last_logon_timestamp timestamp);
CREATE TABLE sccm.collection_members (resource_id int, collection_name text);
CREATE TABLE sccm.computer_system (resource_id int, manufacturer text, model text);
CREATE TABLE sccm.disk (resource_id int, device_id text, availability int, size int);
CREATE TABLE sccm.network (resource_id int, ip_address text);
CREATE TABLE sccm.operating_system (resource_id int, caption text, version text);
CREATE TABLE sccm.pc_bios (resource_id int, serial_number text);
CREATE TABLE sccm.physical_media (resource_id int, serial_number text);
CREATE TABLE sccm.processor (resource_id int, name text);
CREATE TABLE sccm.software_inventory (resource_id int, product_name text);
CREATE TABLE sccm.software_product (resource_id int, product_name text, product_version text);
-- Each extract table extract_<name> and its usp_sccm_extract_<Name>, which replaces its rows with those of sccm.<name>.
DO $$DECLARE n text; BEGIN
FOREACH n IN ARRAY ARRAY['system', 'collection_members', 'computer_system', 'disk', 'Network', 'operating_system', 'pc_bios',
    'physical_media', 'processor', 'software_inventory', 'software_product'] LOOP
  EXECUTE format('CREATE TABLE extract_%s (LIKE sccm.%1$s)', lower(n));
  EXECUTE format('CREATE FUNCTION %I() RETURNS void LANGUAGE sql AS %L', 'usp_sccm_extract_' || n,
    format('DELETE FROM extract_%s; INSERT INTO extract_%1$s SELECT * FROM sccm.%1$s', lower(n)));
END LOOP; END$$;
CREATE FUNCTION usp_sccm_extract_init() RETURNS void LANGUAGE sql AS $$TRUNCATE extract_system, extract_collection_members,
  extract_computer_system, extract_disk, extract_network, extract_operating_system, extract_pc_bios, extract_physical_media,
  extract_processor, extract_software_inventory, extract_software_product$$;

-- The machine id of a name, made when the name is missing; manual marks the machine as manually entered.
CREATE FUNCTION machine_id_of(text, manual bool = false) RETURNS int LANGUAGE sql AS $$INSERT INTO machine AS m (machine_name, is_src_manual)
  VALUES ($1, manual) ON CONFLICT (machine_name) DO UPDATE SET is_src_manual = m.is_src_manual OR manual RETURNING machine_id$$;
CREATE FUNCTION last_version(text) RETURNS int LANGUAGE sql AS 'SELECT max(upload_version) FROM upload_version WHERE src = $1';

CREATE FUNCTION usp_ad_init_upload_version() RETURNS void LANGUAGE sql AS $$INSERT INTO upload_version (src) VALUES ('AD')$$;
CREATE FUNCTION ad_populate(int) RETURNS void LANGUAGE sql AS $$INSERT INTO tbl_ad_stage (upload_version, machine_name,
  distinguished_name, dns_hostname, operating_system, operating_system_version, operating_system_service_pack, when_created,
  pwd_last_set, last_logon_timestamp) SELECT last_version('AD'), machine_name, distinguished_name, dns_hostname, operating_system,
  operating_system_version, operating_system_service_pack, when_created, pwd_last_set, last_logon_timestamp FROM ad_directory
  WHERE ad_no = $1$$;
CREATE FUNCTION usp_ad01_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(1)';
CREATE FUNCTION usp_ad02_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(2)';
CREATE FUNCTION usp_ad03_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(3)';
CREATE FUNCTION usp_ad04_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(4)';
CREATE FUNCTION usp_ad05_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(5)';
CREATE FUNCTION usp_ad06_populate_init_stage_data() RETURNS void LANGUAGE sql AS 'SELECT ad_populate(6)';
CREATE FUNCTION usp_ad_process_stage() RETURNS void LANGUAGE sql AS $$INSERT INTO upload_version (src) SELECT 'AD'
  WHERE EXISTS (SELECT FROM tbl_ad_stage WHERE record_status_id = 0 AND upload_version IS NULL);
UPDATE tbl_ad_stage SET upload_version = coalesce(upload_version, last_version('AD')), machine_id = machine_id_of(machine_name),
  record_status_id = 1, modify_timestamp = now() WHERE record_status_id = 0$$;
CREATE FUNCTION usp_ad_process_production() RETURNS void LANGUAGE sql AS $$UPDATE machine m SET is_src_ad = true,
  last_logon_timestamp = greatest(m.last_logon_timestamp, s.logon) FROM (SELECT machine_id, max(last_logon_timestamp) logon
  FROM tbl_ad_stage WHERE record_status_id = 1 GROUP BY machine_id) s WHERE s.machine_id = m.machine_id;
UPDATE tbl_ad_stage SET record_status_id = 2, modify_timestamp = now() WHERE record_status_id = 1$$;
CREATE FUNCTION ad_process_test_manually() RETURNS SETOF tbl_ad_stage LANGUAGE sql AS
  'SELECT usp_ad_process_stage(); SELECT * FROM tbl_ad_stage WHERE record_status_id = 1';

CREATE FUNCTION usp_sccm_init_upload_version() RETURNS void LANGUAGE sql AS $$INSERT INTO upload_version (src) VALUES ('SCCM')$$;
CREATE FUNCTION usp_sccm01_populate_init_stage_data() RETURNS void LANGUAGE sql AS $$INSERT INTO sccm_stage_computer_system
  (upload_version, machine_name, last_logon_timestamp, model) SELECT last_version('SCCM'), s.machine_name, s.last_logon_timestamp,
  c.model FROM extract_system s LEFT JOIN extract_computer_system c USING (resource_id)$$;
CREATE FUNCTION usp_sccm02_populate_init_stage_data() RETURNS void LANGUAGE sql AS $$INSERT INTO sccm_stage_disk
  (upload_version, machine_name, device_id, availability, size) SELECT last_version('SCCM'), s.machine_name, d.device_id,
  d.availability, d.size FROM extract_system s JOIN extract_disk d USING (resource_id)$$;
CREATE FUNCTION usp_sccm03_populate_init_stage_data() RETURNS void LANGUAGE sql AS $$INSERT INTO sccm_stage_software_product
  (upload_version, machine_name, product_name, product_version) SELECT last_version('SCCM'), s.machine_name, p.product_name,
  p.product_version FROM extract_system s JOIN extract_software_product p USING (resource_id)$$;
-- Moves the rows of one SCCM stage table from record status $2 to $2 + 1, setting the machine id on the way to staged.
CREATE FUNCTION sccm_advance(regclass, int) RETURNS void LANGUAGE sql AS $$UPDATE sccm_stage SET record_status_id = $2 + 1,
  machine_id = coalesce(machine_id, machine_id_of(machine_name)), modify_timestamp = now() WHERE tableoid = $1 AND record_status_id = $2$$;
CREATE FUNCTION usp_sccm_process_stage_computer_system() RETURNS void LANGUAGE sql AS $$SELECT sccm_advance('sccm_stage_computer_system', 0)$$;
CREATE FUNCTION usp_sccm_process_stage_disk() RETURNS void LANGUAGE sql AS $$SELECT sccm_advance('sccm_stage_disk', 0)$$;
CREATE FUNCTION usp_sccm_process_stage_software_product() RETURNS void LANGUAGE sql AS $$SELECT sccm_advance('sccm_stage_software_product', 0)$$;
CREATE FUNCTION usp_sccm_process_stage() RETURNS void LANGUAGE sql AS 'SELECT usp_sccm_process_stage_computer_system();
  SELECT usp_sccm_process_stage_disk(); SELECT usp_sccm_process_stage_software_product()';
CREATE FUNCTION usp_sccm_process_prd_computer_system() RETURNS void LANGUAGE sql AS $$UPDATE machine m SET is_src_sccm = true,
  last_logon_timestamp = greatest(m.last_logon_timestamp, s.logon) FROM (SELECT machine_id, max(last_logon_timestamp) logon
  FROM sccm_stage_computer_system WHERE record_status_id = 1 GROUP BY machine_id) s WHERE s.machine_id = m.machine_id;
SELECT sccm_advance('sccm_stage_computer_system', 1)$$;
CREATE FUNCTION usp_sccm_process_prd_disk() RETURNS void LANGUAGE sql AS $$DELETE FROM machine_disk
  WHERE machine_id IN (SELECT machine_id FROM sccm_stage_disk WHERE record_status_id = 1);
INSERT INTO machine_disk SELECT machine_id, device_id, availability, size FROM sccm_stage_disk WHERE record_status_id = 1;
SELECT sccm_advance('sccm_stage_disk', 1)$$;
CREATE FUNCTION usp_sccm_process_prd_software_product() RETURNS void LANGUAGE sql AS $$DELETE FROM machine_software_product
  WHERE machine_id IN (SELECT machine_id FROM sccm_stage_software_product WHERE record_status_id = 1);
INSERT INTO machine_software_product SELECT machine_id, product_name, product_version FROM sccm_stage_software_product
  WHERE record_status_id = 1;
SELECT sccm_advance('sccm_stage_software_product', 1)$$;
CREATE FUNCTION usp_sccm_process_production() RETURNS void LANGUAGE sql AS 'SELECT usp_sccm_process_prd_computer_system();
  SELECT usp_sccm_process_prd_disk(); SELECT usp_sccm_process_prd_software_product()';

CREATE FUNCTION usp_manual_is_machine_exist(machine_name text, OUT tran_status int) LANGUAGE sql AS
  'SELECT count(*)::int FROM machine m WHERE m.machine_name = $1';
CREATE FUNCTION usp_manual_create_global_machine_id(machine_name text, OUT tran_status int, OUT machine_id int) LANGUAGE plpgsql AS
  $$BEGIN tran_status := 1 - usp_manual_is_machine_exist($1); machine_id := machine_id_of($1, true); END$$;
CREATE FUNCTION usp_manual_update(modify_timestamp timestamp, is_machine_active bool, machine_name text, machine_serial text,
  domain text, location text, ip_address text, disk_serial text, last_logon_user text, last_logon_date timestamp, model text,
  memory text, processor text, operating_system text, OUT data_id int, OUT tran_status int) LANGUAGE sql AS $$
UPDATE machine SET is_active = $2 WHERE machine_name = $3 AND is_src_manual;
WITH r AS (INSERT INTO tbl_manual_stage (machine_id, record_status_id, create_timestamp, modify_timestamp, is_machine_active,
  machine_name, machine_serial, domain, location, ip_address, disk_serial, last_logon_user, last_logon_date, model, memory,
  processor, operating_system) SELECT m.machine_id, 2, coalesce((SELECT min(s.create_timestamp) FROM tbl_manual_stage s
  WHERE s.machine_id = m.machine_id), $1), $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13, $14
  FROM machine m WHERE m.machine_name = $3 AND m.is_src_manual RETURNING data_id)
SELECT (SELECT data_id FROM r), (SELECT count(*)::int FROM r)$$;
CREATE FUNCTION usp_manual_create(is_machine_active bool, machine_name text, machine_serial text, domain text, location text,
  ip_address text, disk_serial text, last_logon_user text, last_logon_date timestamp, model text, memory text, processor text,
  operating_system text, OUT tran_status int, OUT data_id int) LANGUAGE plpgsql AS $$BEGIN
  tran_status := 0;
  IF usp_manual_is_machine_exist($2) = 0 THEN
    PERFORM machine_id_of($2, true);
    SELECT u.tran_status, u.data_id INTO tran_status, data_id
      FROM usp_manual_update(now()::timestamp, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12, $13) u;
  END IF;
END$$;
CREATE FUNCTION udf_get_manual_machine_detail(machine_id int) RETURNS SETOF tbl_manual_stage LANGUAGE sql AS
  'SELECT * FROM tbl_manual_stage s WHERE s.machine_id = $1 ORDER BY s.data_id DESC LIMIT 1';

CREATE FUNCTION import_status() RETURNS TABLE (src text, last_import_time timestamp) LANGUAGE sql AS
  $$SELECT s, (SELECT max(create_timestamp) FROM upload_version u WHERE u.src = s) FROM unnest(ARRAY['AD', 'SCCM']) s$$;
CREATE FUNCTION usp_import_status() RETURNS SETOF vw_last_import LANGUAGE sql AS 'SELECT * FROM vw_last_import';
