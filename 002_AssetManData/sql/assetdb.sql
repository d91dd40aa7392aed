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
