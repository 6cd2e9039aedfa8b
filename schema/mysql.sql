-- Tables that the parts read and write, for MySQL (MariaDB).
DROP TABLE IF EXISTS callin;
CREATE TABLE callin (
  callin_id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  callin_datetime VARCHAR(30),
  callin_phone VARCHAR(50),
  callin_ch INT,
  callin_card INT,
  callin_localnumber VARCHAR(50),
  callin_linkmanid BIGINT,
  callin_linkmanname VARCHAR(100),
  callin_companyid BIGINT,
  callin_companyname VARCHAR(200),
  callin_recordno VARCHAR(100),
  callin_stationno VARCHAR(50),
  callin_memo VARCHAR(255),
  callin_placename VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;
DROP TABLE IF EXISTS callout;
CREATE TABLE callout (
  callout_id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  callout_datetime VARCHAR(30),
  callout_phone VARCHAR(50),
  callout_ch INT,
  callout_card INT,
  callout_localnumber VARCHAR(50),
  callout_linkmanid BIGINT,
  callout_linkmanname VARCHAR(100),
  callout_companyid BIGINT,
  callout_companyname VARCHAR(200),
  callout_recordno VARCHAR(100),
  callout_stationno VARCHAR(50),
  callout_memo VARCHAR(255),
  callout_placename VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;
DROP TABLE IF EXISTS product;
CREATE TABLE product (
  product_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  product_no VARCHAR(50),
  product_name VARCHAR(100),
  product_item VARCHAR(100),
  product_unit VARCHAR(20),
  product_spec VARCHAR(100),
  product_cost FLOAT,
  product_price FLOAT,
  product_memo VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;
DROP TABLE IF EXISTS record;
CREATE TABLE record (
  record_id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  record_no VARCHAR(100),
  record_channelid INT,
  record_channelnumber VARCHAR(50),
  record_direction VARCHAR(10),
  record_starttime VARCHAR(30),
  record_endtime VARCHAR(30),
  record_duration VARCHAR(20),
  record_callerid VARCHAR(50),
  record_calledid VARCHAR(50),
  record_ext VARCHAR(50),
  record_user VARCHAR(50),
  record_dept VARCHAR(50),
  record_trk VARCHAR(50),
  record_ringcount INT,
  record_companyid BIGINT,
  record_linkmanid BIGINT,
  record_recordfilename VARCHAR(255),
  record_voice LONGBLOB
) DEFAULT CHARSET=utf8mb4;
